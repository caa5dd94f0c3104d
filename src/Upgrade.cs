/*
 * Loads the ad settings and the block message cached in PlayerPrefs into GlobalGen, then starts a
 * coroutine that downloads an app-specific XML config, or a shared fallback if that fails. The
 * coroutine applies and saves the first item's settings and, when it allows, downloads a newer
 * database into persistent storage. It then refreshes the version label, reads the style and
 * customization resources and constructs Basedati. InAggiornamentoDB works as a cancel flag:
 * AnnullaAggiornamento clears it, every wait loop stops and the download steps are skipped, but
 * the final setup still runs.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System;

public class Upgrade : MonoBehaviour
{
    public GameObject Presenta;
    public GameObject ProgressBar;
    public GameObject OggettoDbVer;

    void Start()
    {
        AggiornaDescVerDatabase();

        // These are the values saved by the last successful fetch; the defaults apply until a
        // remote config has been stored.
        GlobalGen.instance.MessaggioBlocco = PlayerPrefs.GetString("MessaggioBlocco", string.Empty);
        GlobalGen.instance.VersioneAula = PlayerPrefs.GetInt("AUL", 0) == 1 ? true : false;

        GlobalGen.instance.AdMobAttivo = PlayerPrefs.GetInt("AdMobAttivo", 1) == 1 ? true : false;

        GlobalGen.instance.QuizFreqPub_IOS = PlayerPrefs.GetInt("QuizFreqPub_IOS", 4);
        GlobalGen.instance.ManualeFreqPub_IOS = PlayerPrefs.GetInt("ManualeFreqPub_IOS", 10);
        GlobalGen.instance.TipoPub_IOS = PlayerPrefs.GetInt("TipoPub_IOS", 2);

        GlobalGen.instance.QuizFreqPub_AND = PlayerPrefs.GetInt("QuizFreqPub_AND", 4);
        GlobalGen.instance.ManualeFreqPub_AND = PlayerPrefs.GetInt("ManualeFreqPub_AND", 10);
        GlobalGen.instance.TipoPub_AND = PlayerPrefs.GetInt("TipoPub_AND", 1);

        if (GlobalGen.instance.MessaggioBlocco != string.Empty)
        {
            Presenta.GetComponent<UILabel>().text = GlobalGen.instance.MessaggioBlocco;
        }

        // The bar stays hidden unless visualizzaInRitardo or a database download shows it.
        NGUITools.SetActive(ProgressBar, false);

        StartCoroutine(aggiornaDatabase_e_settings());
    }

    /// <summary>
    /// Shows the progress bar only if the update is still running one second later, so a quick
    /// config fetch never flashes it.
    /// </summary>
    IEnumerator visualizzaInRitardo()
    {

        yield return new WaitForSeconds(1);

        if (GlobalGen.instance.InAggiornamentoDB)
        {
            NGUITools.SetActive(ProgressBar, true);
        }
    }

    IEnumerator aggiornaDatabase_e_settings()
    {
        string urlfile = "http://updates.example/UpgradeApp/" + Application.bundleIdentifier + ".xml";
        string urlfile2 = "http://updates.example/UpgradeApp/TUA_APP_SCUOLA_GUIDA.XML";

        // Set before any wait, so the loops below run until the request finishes or
        // AnnullaAggiornamento clears it.
        GlobalGen.instance.InAggiornamentoDB = true;
        StartCoroutine("visualizzaInRitardo");
        var www2 = new WWW(urlfile);
        while (!www2.isDone && GlobalGen.instance.InAggiornamentoDB)
        {

            yield return null;
        }

        // The shared fallback file is tried only when the app-specific request failed and the
        // update was not cancelled.
        if (www2.error != null && GlobalGen.instance.InAggiornamentoDB)
        {
            www2 = new WWW(urlfile2);
            while (!www2.isDone && GlobalGen.instance.InAggiornamentoDB)
            {

                yield return null;
            }
        }

        if (www2.error == null && GlobalGen.instance.InAggiornamentoDB)
        {
            ItemContainer ic = ItemContainer.LoadFromText(www2.text);
            // Only the first item is applied, because the loop body ends with break.
            foreach (Item i in ic.items)
            {
                GlobalGen.instance.AdMobAttivo = i.AdMobAttivo;

                GlobalGen.instance.ManualeFreqPub_IOS = i.ManualeFreqPub_IOS;
                GlobalGen.instance.QuizFreqPub_IOS = i.QuizFreqPub_IOS;
                GlobalGen.instance.TipoPub_IOS = i.TipoPub_IOS;

                GlobalGen.instance.ManualeFreqPub_AND = i.ManualeFreqPub_AND;
                GlobalGen.instance.QuizFreqPub_AND = i.QuizFreqPub_AND;
                GlobalGen.instance.TipoPub_AND = i.TipoPub_AND;

                GlobalGen.instance.MessaggioBlocco = i.MessaggioBlocco;

                // A remote "sblocco" message clears the block, so an empty message is saved and
                // the database download below is allowed.
                if (GlobalGen.instance.MessaggioBlocco == "sblocco")
                {
                    GlobalGen.instance.MessaggioBlocco = String.Empty;
                }

                PlayerPrefs.SetString("MessaggioBlocco", GlobalGen.instance.MessaggioBlocco);

                PlayerPrefs.SetInt("AdMobAttivo", GlobalGen.instance.AdMobAttivo ? 1 : 0);

                PlayerPrefs.SetInt("ManualeFreqPub_IOS", GlobalGen.instance.ManualeFreqPub_IOS);
                PlayerPrefs.SetInt("QuizFreqPub_IOS", GlobalGen.instance.QuizFreqPub_IOS);
                PlayerPrefs.SetInt("TipoPub_IOS", GlobalGen.instance.TipoPub_IOS);

                PlayerPrefs.SetInt("ManualeFreqPub_AND", GlobalGen.instance.ManualeFreqPub_AND);
                PlayerPrefs.SetInt("QuizFreqPub_AND", GlobalGen.instance.QuizFreqPub_AND);
                PlayerPrefs.SetInt("TipoPub_AND", GlobalGen.instance.TipoPub_AND);

                // The current version is the larger of the saved LastDbVer and the bundled
                // VersioneDb; for example, saved 3 and bundled 5 give 5, so a remote version 5 is
                // skipped and 6 is downloaded.
                int VerDb = PlayerPrefs.GetInt("LastDbVer", 0);

                if (GlobalGen.instance.VersioneDb > VerDb)
                    VerDb = GlobalGen.instance.VersioneDb;

                // A download happens only with a non-empty path, a newer remote version and no
                // block message.
                if (i.PathDb != string.Empty && i.VersioneDb > VerDb && GlobalGen.instance.MessaggioBlocco == string.Empty)
                {
                    NGUITools.SetActive(ProgressBar, true);
                    urlfile = i.PathDb;

                    var www = new WWW(urlfile);
                    while (!www.isDone && GlobalGen.instance.InAggiornamentoDB)
                    {
                        // UISlider value and WWW progress both run from 0 to 1.
                        ProgressBar.GetComponent<UISlider>().value = www.progress;
                        yield return null;
                    }
                    // A cancel during the download leaves the existing file and LastDbVer
                    // unchanged.
                    if (GlobalGen.instance.InAggiornamentoDB)
                    {
                        if (www.error != null)
                        {
                            Presenta.GetComponent<UILabel>().text = www.error;
                        }
                        else
                        {
                           
                            string filepath = string.Format("{0}/{1}", Application.persistentDataPath, "basedati.db");
                            File.WriteAllBytes(filepath, www.bytes);
                            // The new version is recorded only after the file is written, so the
                            // next launch compares against it.
                            PlayerPrefs.SetInt("LastDbVer", i.VersioneDb);                            
                        }
                    }
                }
                break;
            }
        }

        // Reached after success, failure or cancel, so the flag and the bar are always reset
        // before the local setup steps.
        GlobalGen.instance.InAggiornamentoDB = false;
        NGUITools.SetActive(ProgressBar, false);

        AggiornaDescVerDatabase();

        LeggeStile();

        LeggePersonalizzazione();

        // Constructed last, after any newly downloaded database file is in place.
        new Basedati("basedati.db");
    }

    /// <summary>
    /// Returns the text of a TextAsset under Resources, or an empty string when none is found.
    /// </summary>
    private static string LeggiString(string filename)
    {
        TextAsset bindata = Resources.Load<TextAsset>(filename);

        if (bindata != null)
        {
            return bindata.text;
        }

        return String.Empty;
    }

    private void LeggeStile()
    {
        string fileStile = "Personalizzazione/Stile";
        string contenutoStile = LeggiString(fileStile);

        // For example, "2;1;3" sets StileSfondo 2, StileBottoni 1 and StileInternoBottoni 3;
        // missing trailing fields leave the current values unchanged.
        var Stile = contenutoStile.Split(';');

        if (Stile.Length > 0)
            GlobalGen.instance.StileSfondo = Convert.ToInt16(Stile[0]);

        if (Stile.Length > 1)
            GlobalGen.instance.StileBottoni = Convert.ToInt16(Stile[1]);

        if (Stile.Length > 2)
            GlobalGen.instance.StileInternoBottoni = Convert.ToInt16(Stile[2]);
    }

    private void LeggePersonalizzazione()
    {
        string filePersonalizzazione = "Personalizzazione/Personalizzazione";
        string contenutoPersonalizzazione = LeggiString(filePersonalizzazione);

        var Personalizzazione = contenutoPersonalizzazione.Split(';');

        // Split always returns at least one element, so a missing resource gives [""] and
        // ConManuale becomes true; only "ManualeNO" in the first field turns it off.
        if (Personalizzazione.Length > 0)
        {
            if (Personalizzazione[0] == "ManualeNO")
            {
                GlobalGen.instance.ConManuale = false;
            }

            else
            {
                GlobalGen.instance.ConManuale = true;
            }
        }
    }

    /// <summary>
    /// For example, with bundled version 5 and saved 7 the label shows db. 7 marked rem.; with
    /// saved 5 or lower it shows the bundled 5.
    /// </summary>
    private void AggiornaDescVerDatabase()
    {
        if (GlobalGen.instance.VersioneDb < PlayerPrefs.GetInt("LastDbVer", 0))
        {
            OggettoDbVer.GetComponent<UILabel>().text = "Ver. " + Application.version + " - db. " + PlayerPrefs.GetInt("LastDbVer", 0) + " rem.";
        }
        else
        {
            OggettoDbVer.GetComponent<UILabel>().text = "Ver. " + Application.version + " - db. " + GlobalGen.instance.VersioneDb;
        }

        if (GlobalGen.instance.VersioneAula)
        {
            OggettoDbVer.GetComponent<UILabel>().text = OggettoDbVer.GetComponent<UILabel>().text + " - Versione AULA";
        }
    }

    /// <summary>
    /// Clears the cancel flag; the coroutine notices it at its next wait and skips to the final
    /// setup.
    /// </summary>
    public void AnnullaAggiornamento()
    {
        GlobalGen.instance.InAggiornamentoDB = false;
    }
}
