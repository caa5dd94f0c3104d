/*
 * Runs a Unity scene that browses a manual through NGUI windows backed by database queries. Start
 * hides the three nested windows and the message box, fills the topic tiles with captions and
 * pictures, and can also show per-topic percentages. A tile opens a chapter list, a chapter opens
 * an entry list, and an entry opens a detail view with text and up to five pictures. Each row is
 * built from Prefab00 and named with its database id, and the next loader parses that name.
 * Closing a window fires the "Chiudi" trigger, and after half a second a coroutine hides the
 * window and clears its grid. The Android back key closes the topmost open window.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Its public methods are wired to NGUI button events or bound at run time through EventDelegate.
/// Each loader opens its own Basedati on "basedati.db" and does not share a connection.
/// </summary>
public class MenuManuale : MonoBehaviour
{
    /// <summary>
    /// Window for the chapters of one topic. Its child 0 holds a "Testo" label that shows the title
    /// of the chosen tile.
    /// </summary>
    public GameObject WindowPerArgomento;
    /// <summary>
    /// Window for the entries of one chapter. It has the same header layout as the chapter window.
    /// </summary>
    public GameObject WindowElenco;
    public GameObject WindowDettaglio;
    /// <summary>
    /// Parent of the topic tiles. The name of each child must parse as an integer topic id, or the
    /// int.Parse calls in Start and the loaders throw.
    /// </summary>
    public GameObject ManualeGrid;
    /// <summary>
    /// Chapter rows go here. Its grandparent must have a "VerticalScrollBar" child, which
    /// CancellaElementi resets.
    /// </summary>
    public GameObject ArgomentoGrid;
    public GameObject ElencoGrid;
    /// <summary>
    /// Row template for both lists. It needs "Testo" and "Button" children, and child 0 must have a
    /// child 0 with a UITexture.
    /// </summary>
    public GameObject Prefab00;

    public GameObject TitoloDettaglio;
    public GameObject TestoDettaglio;
    /// <summary>
    /// Child 0 is the large picture. Children 1 to 5 are thumbnails, and each has a child 0 label.
    /// A thumbnail's name holds its image code, or "0" when it is empty.
    /// </summary>
    public GameObject Foto;

    /// <summary>
    /// Caption under the large picture, shown as "Fig. " plus the image code.
    /// </summary>
    public GameObject TestoFig;

    public GameObject MessageBox;
    public GameObject MessageBoxText;
    public GameObject ButtonOk;
    public GameObject ButtonAnnulla;

    /// <summary>
    /// These stay null when a window has no Animator. The close methods then skip the trigger and
    /// only wait and hide.
    /// </summary>
    private Animator animatorWindows;
    private Animator animatorWindows2;
    private Animator animatorWindows3;
    private Animator animatorWindowsMsgBox;
    private int chiudiHash = Animator.StringToHash("Chiudi");
    /// <summary>
    /// Position of the current detail row in its grid. It starts at -1, so Up does nothing and Down
    /// opens child 0 of ElencoGrid.
    /// </summary>
    private int LastIndex = -1;
    /// <summary>
    /// True when the last chapter list had exactly one chapter, so the entry list opened at once;
    /// BackElenco then closes both windows.
    /// </summary>
    private bool Flag1SoloArgomento;

    /// <summary>
    /// Moves each window to the world origin, hides it and caches its animator before any content
    /// is loaded.
    /// </summary>
    void Start()
    {

        // Unity's bool conversion is false for an unassigned or destroyed object, so a missing
        // window is skipped.
        if ( WindowPerArgomento )
        {
            WindowPerArgomento.transform.position = new Vector3(0F, 0F, 0F);
            NGUITools.SetActive(WindowPerArgomento, false);
            animatorWindows = WindowPerArgomento.GetComponent<Animator>();
        }

        if (WindowElenco)
        {
            WindowElenco.transform.position = new Vector3(0F, 0F, 0F);
            NGUITools.SetActive(WindowElenco, false);
            animatorWindows2 = WindowElenco.GetComponent<Animator>();
        }

        if (WindowDettaglio)
        {
            WindowDettaglio.transform.position = new Vector3(0F, 0F, 0F);
            NGUITools.SetActive(WindowDettaglio, false);
            animatorWindows3 = WindowDettaglio.GetComponent<Animator>();
        }

        if (MessageBox)
        {
            NGUITools.SetActive(MessageBox, false);
            animatorWindowsMsgBox = MessageBox.GetComponent<Animator>();
        }

        Basedati basedati;
        basedati = new Basedati("basedati.db");

        // With percentages off, children 1 and 2 of every tile are hidden and no statistics are
        // read.
        if (GlobalGen.instance.MostraPercentualeManuale == false)
        {
            foreach (Transform child in ManualeGrid.transform)
            {
                child.GetChild(1).gameObject.SetActive(false);
                child.GetChild(2).gameObject.SetActive(false);
            }
        }
        else
        {
            // One aggregate row with the sums of 25 question/correct column pairs over all
            // STATISTICHE rows. Only statistiche[0] is read below.
            var statistiche = basedati.con.Query<STATISTICHE>("SELECT sum (domande01) as domande01, sum (esatte01)  as esatte01, sum (domande02) as domande02, sum (esatte02)  as esatte02, sum (domande03) as domande03, sum (esatte03)  as esatte03, sum (domande04) as domande04, sum (esatte04)  as esatte04, sum (domande05) as domande05, sum (esatte05)  as esatte05, sum (domande06) as domande06, sum (esatte06)  as esatte06, sum (domande07) as domande07, sum (esatte07)  as esatte07, sum (domande08) as domande08, sum (esatte08)  as esatte08, sum (domande09) as domande09, sum (esatte09)  as esatte09, sum (domande10) as domande10, sum (esatte10)  as esatte10, sum (domande11) as domande11, sum (esatte11)  as esatte11, sum (domande12) as domande12, sum (esatte12)  as esatte12, sum (domande13) as domande13, sum (esatte13)  as esatte13, sum (domande14) as domande14, sum (esatte14)  as esatte14, sum (domande15) as domande15, sum (esatte15)  as esatte15, sum (domande16) as domande16, sum (esatte16)  as esatte16, sum (domande17) as domande17, sum (esatte17)  as esatte17, sum (domande18) as domande18, sum (esatte18)  as esatte18, sum (domande19) as domande19, sum (esatte19)  as esatte19, sum (domande20) as domande20, sum (esatte20)  as esatte20, sum (domande21) as domande21, sum (esatte21)  as esatte21, sum (domande22) as domande22, sum (esatte22)  as esatte22, sum (domande23) as domande23, sum (esatte23)  as esatte23, sum (domande24) as domande24, sum (esatte24)  as esatte24, sum (domande25) as domande25, sum (esatte25)  as esatte25  FROM STATISTICHE");
            var StatMyList = new System.Collections.Generic.List<TotaliStatistiche>();
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte01 / (float)statistiche[0].domande01, statistiche[0].domande01, 1));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte02 / (float)statistiche[0].domande02, statistiche[0].domande02, 2));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte03 / (float)statistiche[0].domande03, statistiche[0].domande03, 3));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte04 / (float)statistiche[0].domande04, statistiche[0].domande04, 4));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte05 / (float)statistiche[0].domande05, statistiche[0].domande05, 5));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte06 / (float)statistiche[0].domande06, statistiche[0].domande06, 6));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte07 / (float)statistiche[0].domande07, statistiche[0].domande07, 7));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte08 / (float)statistiche[0].domande08, statistiche[0].domande08, 8));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte09 / (float)statistiche[0].domande09, statistiche[0].domande09, 9));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte10 / (float)statistiche[0].domande10, statistiche[0].domande10, 10));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte11 / (float)statistiche[0].domande11, statistiche[0].domande11, 11));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte12 / (float)statistiche[0].domande12, statistiche[0].domande12, 12));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte13 / (float)statistiche[0].domande13, statistiche[0].domande13, 13));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte14 / (float)statistiche[0].domande14, statistiche[0].domande14, 14));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte15 / (float)statistiche[0].domande15, statistiche[0].domande15, 15));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte16 / (float)statistiche[0].domande16, statistiche[0].domande16, 16));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte17 / (float)statistiche[0].domande17, statistiche[0].domande17, 17));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte18 / (float)statistiche[0].domande18, statistiche[0].domande18, 18));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte19 / (float)statistiche[0].domande19, statistiche[0].domande19, 19));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte20 / (float)statistiche[0].domande20, statistiche[0].domande20, 20));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte21 / (float)statistiche[0].domande21, statistiche[0].domande21, 21));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte22 / (float)statistiche[0].domande22, statistiche[0].domande22, 22));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte23 / (float)statistiche[0].domande23, statistiche[0].domande23, 23));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte24 / (float)statistiche[0].domande24, statistiche[0].domande24, 24));
            StatMyList.Add(new TotaliStatistiche((float)statistiche[0].esatte25 / (float)statistiche[0].domande25, statistiche[0].domande25, 25));
            // Ascending by ratio, and on equal ratios the topic with more questions comes first.
            // float.CompareTo puts NaN before every number.
            StatMyList.Sort(delegate(TotaliStatistiche c1, TotaliStatistiche c2)
            {
                int comparison = c1.percErrori.CompareTo(c2.percErrori);

                if (comparison == 0)
                {
                    return c2.domande.CompareTo(c1.domande);
                }

                return comparison;
            });

            // Each of the 25 entries is matched to its tile by comparing idargomento with the
            // parsed tile name, and break stops at the first match. The sort order does not change
            // which tile gets which value.
            for (int i = 0; i < 25; i++)
            {
                foreach (Transform child in ManualeGrid.transform)
                {
                    if (StatMyList[i].idargomento == int.Parse(child.name))
                    {
                        // A topic with no questions gets an empty label and its child 2 is hidden.
                        if (System.Double.IsNaN(StatMyList[i].percErrori) == true)
                        {
                            child.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                            NGUITools.SetActive(child.GetChild(2).gameObject, false);
                        }
                        else
                        {
                            // The shown value is 100 minus the rounded ratio as a percent. For
                            // 48/50: round(0.96, 2) × 100 = 96, so 4% passes the ≤ 10 test and
                            // gets the first color. For 40/50 the value is 20%, so it gets the
                            // second color.
                            if (100.00 - System.Math.Round(StatMyList[i].percErrori, 2) * 100.0 <= 10.00)
                            {
                                child.GetChild(1).GetComponent<UILabel>().color = new Color((52.0f / 255.0f), (188.0f / 255.0f), (98.0f / 255.0f), (255.0f / 255.0f));
                            }
                            else
                            {
                                child.GetChild(1).GetComponent<UILabel>().color = new Color((298.0f / 255.0f), (0.0f / 255.0f), (0.0f / 255.0f), (255.0f / 255.0f));
                            }
                            // G15 formats the double with up to 15 significant digits before the
                            // percent sign is added.
                            child.GetChild(1).GetComponent<UILabel>().text = (100.00 - System.Math.Round(StatMyList[i].percErrori, 2) * 100.0).ToString("G15") + "%";
                        }
                        break;
                    }
                }
            }

            StatMyList.Sort(delegate(TotaliStatistiche c1, TotaliStatistiche c2)
            {
                int comparison = c1.domande.CompareTo(c2.domande);

                if (comparison == 0)
                {
                    return c2.percErrori.CompareTo(c1.percErrori);
                }

                return comparison;
            });

        }

        // Sets every tile's caption from ARGOMENTI, matched by id in the same way as the
        // statistics. When img is null the tile keeps the texture it already has.
        var testi = basedati.con.Query<ARGOMENTI>("SELECT _id, testo_breve, img from ARGOMENTI order by _id");
        foreach (var test in testi)
        {
            foreach (Transform child in ManualeGrid.transform)
            {
                if (test._id == int.Parse(child.name))
                {
                    child.GetChild(0).GetComponent<UILabel>().text = test.testo_breve;
                    if (test.img != null)
                    {
                        // Resources.Load returns null for a missing asset, so an unknown code
                        // leaves the tile with no texture.
                        var tex = (Texture2D)Resources.Load("Img/Quiz/img" + test.img, typeof(Texture2D));
                        child.GetChild(0).GetChild(0).GetComponent<UITexture>().mainTexture = tex;
                    }
                    break;
                }
            }
        }

        // The banner is shown only when ads are not disabled and the ad flag is on. Back checks
        // the same two flags before it hides the banner.
        if (GlobalGen.instance.SenzaPubblicita == false)
        {
            if (GlobalGen.instance.AdMobAttivo == true)
            {

                TalroDor.Ads.AdsManager.instance.ShowBanner();
            }
        }

    }

    /// <summary>
    /// Only shows the chapter window and plays a sound. Its grid keeps whatever content it already
    /// has.
    /// </summary>
    public void PerArgomento()
    {
        NGUITools.SetActive(WindowPerArgomento, true);
        MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreFinestra);
    }

    /// <summary>
    /// Hides the banner under the same flags used in Start, then loads the "Main" scene.
    /// </summary>
    public void Back()
    {
        if (GlobalGen.instance.SenzaPubblicita == false)
        {
            if (GlobalGen.instance.AdMobAttivo == true)
            {
                TalroDor.Ads.AdsManager.instance.HideBanner();
            }
        }
        Application.LoadLevel("Main");
        MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoChiudeScena);
    }

    /// <summary>
    /// The 0.5 second wait lets the close animation play before the rows are destroyed and the
    /// window is hidden.
    /// </summary>
    private System.Collections.IEnumerator ChiudeFinestraPerArgomento()
    {
        yield return new WaitForSeconds(0.5F);
        CancellaElementi();
        NGUITools.SetActive(WindowPerArgomento, false);
    }

    /// <summary>
    /// The coroutine is started by name, so this method's name must match the IEnumerator above it.
    /// </summary>
    public void BackPerArgomento()
    {
        if (animatorWindows)
        {
            animatorWindows.SetTrigger(chiudiHash);
        }
        StartCoroutine("ChiudeFinestraPerArgomento");
        MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoChiudeFinestra);
    }

    private System.Collections.IEnumerator ChiudeFinestraElenco()
    {
        yield return new WaitForSeconds(0.5F);
        CancellaElementiElenco();
        NGUITools.SetActive(WindowElenco, false);
    }

    /// <summary>
    /// When the chapter list held only one chapter, that window served just to reach this one, so
    /// both are closed together.
    /// </summary>
    public void BackElenco()
    {
        if (animatorWindows2)
        {
            animatorWindows2.SetTrigger(chiudiHash);
        }
        StartCoroutine("ChiudeFinestraElenco");
        MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoChiudeFinestra);
        if (Flag1SoloArgomento == true)
        {
            if (animatorWindows)
            {
                animatorWindows.SetTrigger(chiudiHash);
            }
            StartCoroutine("ChiudeFinestraPerArgomento");
        }
    }

    /// <summary>
    /// The detail window is only hidden and not cleared. caricaDettaglio overwrites every field the
    /// next time it opens.
    /// </summary>
    private System.Collections.IEnumerator ChiudeFinestraDettaglio()
    {
        yield return new WaitForSeconds(0.5F);
        NGUITools.SetActive(WindowDettaglio, false); 
     }

    public void BackDettaglio()
    {
        if (animatorWindows3)
        {
            animatorWindows3.SetTrigger(chiudiHash);
        }
        StartCoroutine("ChiudeFinestraDettaglio");
        MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoChiudeFinestra);
     }

    /// <summary>
    /// GetComponentsInChildren also returns the grid's own transform. The name check keeps that
    /// transform only if it is named "UIGrid". Next the grid is laid out again and its scroll bar
    /// goes back to 0.
    /// </summary>
    private void CancellaElementi()
    {
        Transform[] trans;
        trans = ArgomentoGrid.GetComponentsInChildren<Transform>();

        foreach (Transform child in trans)
        {
            if (child.name != "UIGrid")
            {
                NGUITools.Destroy(child.gameObject);
            }
        }
        ArgomentoGrid.GetComponent<UIGrid>().Reposition();
        ArgomentoGrid.transform.parent.parent.FindChild("VerticalScrollBar").GetComponent<UIScrollBar>().value = 0F;
    }

    /// <summary>
    /// x is a topic tile. Its caption becomes the window title, its parsed name selects the
    /// chapters, and its button color and texture are copied to every row.
    /// </summary>
    IEnumerator caricaPerArgomento(GameObject x)
    {
        Flag1SoloArgomento = false;
        WindowPerArgomento.transform.GetChild(0).FindChild("Testo").GetComponent<UILabel>().text = x.transform.GetChild(0).GetComponent<UILabel>().text;

        Basedati basedati;
        basedati = new Basedati("basedati.db");

        var elenco = basedati.con.Query<MANUALE_CAPITOLI>("SELECT _ID, CAPITOLI FROM MANUALE_CAPITOLI WHERE ID_ARGOMENTO =?",int.Parse(x.name));

        foreach (var el in elenco)
        {
            GameObject obj;
            obj = NGUITools.AddChild(ArgomentoGrid, Prefab00);
            // The row name holds the chapter id, which caricaElenco parses to query the entries.
            obj.name = el._id.ToString();
            obj.transform.FindChild("Testo").GetComponent<UILabel>().text = el.capitoli;
            obj.transform.FindChild("Button").GetComponent<UISprite>().color = x.transform.FindChild("Button").GetComponent<UIButton>().defaultColor;
            // Binds the row button to CaricaElenco and passes the row object as its single
            // parameter.
            var eventDel = new EventDelegate(this.gameObject.GetComponent<MenuManuale>(),"CaricaElenco");
            eventDel.parameters[0].obj = obj;
            EventDelegate.Set(obj.transform.FindChild("Button").GetComponent<UIButton>().onClick, eventDel);
            obj.transform.GetChild(0).GetChild(0).GetComponent<UITexture>().mainTexture = x.transform.GetChild(0).GetChild(0).GetComponent<UITexture>().mainTexture;
            // With exactly one chapter, the entry list for that chapter opens at once. The flag is
            // set after the call, and BackElenco reads it later.
            if (elenco.Count == 1)
            {
                CaricaElenco(obj);
                Flag1SoloArgomento = true;
            }
        }
        // Layout and scroll bars are updated after the end of the frame, once every new row has
        // been added.
        yield return new WaitForEndOfFrame();
        ArgomentoGrid.GetComponent<UIGrid>().Reposition();
        ArgomentoGrid.transform.parent.GetComponent<UIScrollView>().UpdateScrollbars(true);

    }

    /// <summary>
    /// In the one licence state where the app is not activated and activation is not waived, a
    /// message box with only OK enabled is shown and nothing else opens.
    /// </summary>
    public void CaricaPerArgomento(GameObject x)
    {
        if (GlobalGen.instance.VersioneApp == VerApp.COMPERATA_SENZA_LICENZA
            && GlobalGen.instance.AppAttivata ==  false && GlobalGen.instance.SenzaAttivazione == false)
        {
            MessageBoxText.GetComponent<UILabel>().text = "Per Attivare questa Funzione è necessario connettersi all'Autoscuola almeno una Volta";
            NGUITools.SetActive(MessageBox, true);
            ButtonOk.GetComponent<UIButton>().isEnabled = true;
            ButtonAnnulla.GetComponent<UIButton>().isEnabled = false;
            MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoErrore);
            return;
        }
        NGUITools.SetActive(WindowPerArgomento, true);
        MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
        StartCoroutine(caricaPerArgomento(x));
    }

    /// <summary>
    /// x is a chapter row. Its entries are the MANUALE_ARGOMENTO rows whose ID_CAPITOLO equals x's
    /// parsed name, and each row is named with its entry id.
    /// </summary>
    IEnumerator caricaElenco(GameObject x)
    {
        WindowElenco.transform.GetChild(0).FindChild("Testo").GetComponent<UILabel>().text = x.transform.GetChild(0).GetComponent<UILabel>().text;

        Basedati basedati;
        basedati = new Basedati("basedati.db");

        var elenco = basedati.con.Query<MANUALE_ARGOMENTO>("SELECT _ID, ID_ARGOMENTO, ARGOMENTO, DESCRIZIONE, SN1 FROM MANUALE_ARGOMENTO WHERE ID_CAPITOLO =?",int.Parse(x.name));

        int i = 0;
        foreach (var el in elenco)
        {
            i++;
            GameObject obj;
            obj = NGUITools.AddChild(ElencoGrid, Prefab00);
            obj.name = el._id.ToString();
            obj.transform.FindChild("Testo").GetComponent<UILabel>().text = el.argomento;
            obj.transform.FindChild("Button").GetComponent<UISprite>().color = x.transform.FindChild("Button").GetComponent<UIButton>().defaultColor;
            // Raises the button sprite one depth level above the prefab's setting.
            obj.transform.FindChild("Button").GetComponent<UISprite>().depth = obj.transform.FindChild("Button").GetComponent<UISprite>().depth + 1;
            if (el.sn1 != null)
            {
                // The code is padded to three digits, so "7" loads "Img/Quiz/img007". With no code
                // the row reuses the chapter row's texture.
                var tex = (Texture2D)Resources.Load("Img/Quiz/img" + el.sn1.PadLeft(3, '0'), typeof(Texture2D));
                obj.transform.GetChild(0).GetChild(0).GetComponent<UITexture>().mainTexture = tex;
            }
            else
            {
                obj.transform.GetChild(0).GetChild(0).GetComponent<UITexture>().mainTexture = x.transform.GetChild(0).GetChild(0).GetComponent<UITexture>().mainTexture;
            }
            // Each entry row opens its own detail through CaricaDettaglio.
            var eventDel = new EventDelegate(this.gameObject.GetComponent<MenuManuale>(), "CaricaDettaglio");
            eventDel.parameters[0].obj = obj;
            EventDelegate.Set(obj.transform.FindChild("Button").GetComponent<UIButton>().onClick, eventDel);
        }
        yield return new WaitForEndOfFrame();
        ElencoGrid.GetComponent<UIGrid>().Reposition();
        ElencoGrid.transform.parent.GetComponent<UIScrollView>().UpdateScrollbars(true);
    }

    public void CaricaElenco(GameObject x)
    {
        NGUITools.SetActive(WindowElenco, true);
        MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
        StartCoroutine(caricaElenco(x));
    }

    /// <summary>
    /// Stores the row's grid index for Up and Down, then loads the entry whose _ID equals the row's
    /// parsed name. The break at the end of the loop means only the first result is used.
    /// </summary>
    IEnumerator caricaDettaglio(GameObject x)
    {
        LastIndex = x.transform.parent.GetComponent<UIGrid>().GetIndex(x.transform);

        Basedati basedati;
        basedati = new Basedati("basedati.db");

        var dettaglio = basedati.con.Query<MANUALE_ARGOMENTO>("SELECT _ID, ARGOMENTO, DESCRIZIONE, SN1, SN2, SN3, SN4, SN5 FROM MANUALE_ARGOMENTO WHERE _ID =?", int.Parse(x.name));

        foreach (var det in dettaglio)
        {
            // Counts detail views in PlayerPrefs. For example, with a threshold of 3 and a stored
            // value of 2, the count reaches 3 and an ad is tried. If the ad is shown the stored
            // value is set to 0. If it is not ready the stored value stays 2, so the next view
            // tries again.
            int mVisto = PlayerPrefs.GetInt("ManualeVisto", 0);
            mVisto++;
            if (mVisto >= GlobalGen.instance.ManualeFreqPub_AND)
            {
                mVisto = 0; 
                // With ads disabled or a threshold of 0 or less, nothing is stored on this branch,
                // so the count stays where it was.
                if (GlobalGen.instance.SenzaPubblicita == false && GlobalGen.instance.ManualeFreqPub_AND > 0)
                {
                    if (GlobalGen.instance.TipoPub_AND == 1)
                    {
                        if (TalroDor.Ads.AdsManager.instance.IsReadyInterstitial() == true)
                        {

                            TalroDor.Ads.AdsManager.instance.ShowInterstitial();

                            PlayerPrefs.SetInt("ManualeVisto", 0);
                            print("Interstitial mostrato");
                        }
                        else
                        {
                            print("Interstitial non mostrato");
                        }
                    }
                    else if (GlobalGen.instance.TipoPub_AND == 2)
                    {
                        if (TalroDor.Ads.AdsManager.instance.IsReadyVideoAds() == true)
                        {

                            TalroDor.Ads.AdsManager.instance.ShowVideoAds();

                            PlayerPrefs.SetInt("ManualeVisto", 0);
                            print("video mostrato");
                        }
                        else
                        {
                            print("video non mostrato");
                        }
                    }

                }
            }
            else
            {
                PlayerPrefs.SetInt("ManualeVisto", mVisto);
            }
            TitoloDettaglio.GetComponent<UILabel>().text = det.argomento;
            TestoDettaglio.GetComponent<UILabel>().text = det.descrizione;

            // Hides the caption and all five thumbnail labels first, so that slots left empty by
            // this entry show no label from the last one.
            NGUITools.SetActive(TestoFig, false);
            NGUITools.SetActive(Foto.transform.GetChild(1).GetChild(0).gameObject, false);
            NGUITools.SetActive(Foto.transform.GetChild(2).GetChild(0).gameObject, false);
            NGUITools.SetActive(Foto.transform.GetChild(3).GetChild(0).gameObject, false);
            NGUITools.SetActive(Foto.transform.GetChild(4).GetChild(0).gameObject, false);
            NGUITools.SetActive(Foto.transform.GetChild(5).GetChild(0).gameObject, false);

            string ss = string.Empty;
            // The first code fills both the large picture and thumbnail 1. Padding turns "12" into
            // "012", and codes of three or more characters are kept as they are.
            if (det.sn1 != null)
            {
                if (3 - det.sn1.Length > 0)
                {
                    ss = new string('0', 3 - det.sn1.Length) + det.sn1;
                }
                else
                {
                    ss = det.sn1;
                }
                var tex = (Texture2D)Resources.Load("Img/Quiz/img" + ss, typeof(Texture2D));
                Foto.transform.GetChild(0).GetComponent<UITexture>().mainTexture = tex;
                Foto.transform.GetChild(1).GetComponent<UITexture>().mainTexture = tex;
                // The thumbnail's name carries the padded code, which CaricaImmagine uses to
                // reload that picture.
                Foto.transform.GetChild(1).name = ss;
                NGUITools.SetActive(TestoFig, true);
                TestoFig.GetComponent<UILabel>().text = "Fig. " + ss;
                NGUITools.SetActive(Foto.transform.GetChild(1).GetChild(0).gameObject, true);
                Foto.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = ss;
            }
            else
            {
                // With no first code, both pictures take the row's texture and the thumbnail is
                // named "0". CaricaImmagine then hides the caption for it.
                Foto.transform.GetChild(0).GetComponent<UITexture>().mainTexture = x.transform.GetChild(0).GetChild(0).GetComponent<UITexture>().mainTexture;
                Foto.transform.GetChild(1).GetComponent<UITexture>().mainTexture = x.transform.GetChild(0).GetChild(0).GetComponent<UITexture>().mainTexture;
                Foto.transform.GetChild(1).name = "0";
            }

            // Slots 2 to 5 follow the same padding rule but have no fallback: an absent code
            // clears the texture and names the slot "0".
            if (det.sn2 != null)
            {
                if (3 - det.sn2.Length > 0)
                {
                    ss = new string('0', 3 - det.sn2.Length) + det.sn2;
                }
                else
                {
                    ss = det.sn2;
                }
                var tex = (Texture2D)Resources.Load("Img/Quiz/img" + ss, typeof(Texture2D));
                Foto.transform.GetChild(2).GetComponent<UITexture>().mainTexture = tex;
                Foto.transform.GetChild(2).name = ss;
                NGUITools.SetActive(Foto.transform.GetChild(2).GetChild(0).gameObject, true);
                Foto.transform.GetChild(2).GetChild(0).GetComponent<UILabel>().text = ss;
            }
            else
            {
                Foto.transform.GetChild(2).GetComponent<UITexture>().mainTexture = null;
                Foto.transform.GetChild(2).name = "0";
            }

            if (det.sn3 != null)
            {
                if (3 - det.sn3.Length > 0)
                {
                    ss = new string('0', 3 - det.sn3.Length) + det.sn3;
                }
                else
                {
                    ss = det.sn3;
                }
                var tex = (Texture2D)Resources.Load("Img/Quiz/img" + ss, typeof(Texture2D));
                Foto.transform.GetChild(3).GetComponent<UITexture>().mainTexture = tex;
                Foto.transform.GetChild(3).name = ss;
                NGUITools.SetActive(Foto.transform.GetChild(3).GetChild(0).gameObject, true);
                Foto.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = ss;
            }
            else
            {
                Foto.transform.GetChild(3).GetComponent<UITexture>().mainTexture = null;
                Foto.transform.GetChild(3).name = "0";
            }

            if (det.sn4 != null)
            {
                if (3 - det.sn4.Length > 0)
                {
                    ss = new string('0', 3 - det.sn4.Length) + det.sn4;
                }
                else
                {
                    ss = det.sn4;
                }
                var tex = (Texture2D)Resources.Load("Img/Quiz/img" + ss, typeof(Texture2D));
                Foto.transform.GetChild(4).GetComponent<UITexture>().mainTexture = tex;
                Foto.transform.GetChild(4).name = ss;
                NGUITools.SetActive(Foto.transform.GetChild(4).GetChild(0).gameObject, true);
                Foto.transform.GetChild(4).GetChild(0).GetComponent<UILabel>().text = ss;
            }
            else
            {
                Foto.transform.GetChild(4).GetComponent<UITexture>().mainTexture = null;
                Foto.transform.GetChild(4).name = "0";
            }

            if (det.sn5 != null)
            {
                if (3 - det.sn5.Length > 0)
                {
                    ss = new string('0', 3 - det.sn5.Length) + det.sn5;
                }
                else
                {
                    ss = det.sn5;
                }
                var tex = (Texture2D)Resources.Load("Img/Quiz/img" + ss, typeof(Texture2D));
                Foto.transform.GetChild(5).GetComponent<UITexture>().mainTexture = tex;
                Foto.transform.GetChild(5).name = ss;
                NGUITools.SetActive(Foto.transform.GetChild(5).GetChild(0).gameObject, true);
                Foto.transform.GetChild(5).GetChild(0).GetComponent<UILabel>().text = ss;
            }
            else
            {
                Foto.transform.GetChild(5).GetComponent<UITexture>().mainTexture = null;
                Foto.transform.GetChild(5).name = "0";
            }
            break;
        }

        // After the frame ends, the scroll view is updated for the new text and reset to the top.
        yield return new WaitForEndOfFrame();
        TestoDettaglio.transform.parent.GetComponent<UIScrollView>().UpdateScrollbars(true);
        TestoDettaglio.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// x is a thumbnail. A real code reloads the large picture and captions it, while "0" only
    /// hides the caption and leaves the large picture as it is.
    /// </summary>
    public void CaricaImmagine(GameObject x)
    {
        MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
        if ((x.name != "0") && (x.name != null))
        {
            var tex = (Texture2D)Resources.Load("Img/Quiz/img" + x.name, typeof(Texture2D));
            Foto.transform.GetChild(0).GetComponent<UITexture>().mainTexture = tex;
            NGUITools.SetActive(TestoFig, true);
            TestoFig.GetComponent<UILabel>().text = "Fig. " + x.name;
        }
        else
        {
            NGUITools.SetActive(TestoFig, false);
        }
    }

    public void CaricaDettaglio(GameObject x)
    {
        NGUITools.SetActive(WindowDettaglio, true);
        MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
        StartCoroutine(caricaDettaglio(x));
    }

    /// <summary>
    /// Opens the previous row of ElencoGrid. For example, LastIndex 3 opens child 2. At index 0
    /// nothing happens, and x is not used.
    /// </summary>
    public void CaricaDettaglioUp(GameObject x)
    {
        if (LastIndex  > 0)
        {
            CaricaDettaglio(ElencoGrid.transform.GetChild(LastIndex - 1).gameObject);
        }
    }

    /// <summary>
    /// Opens the next row. With LastIndex 3 and 5 children it opens child 4, and at the last index
    /// it does nothing.
    /// </summary>
    public void CaricaDettaglioDown(GameObject x)
    {
        if (LastIndex < ElencoGrid.transform.childCount -1)
        {
            CaricaDettaglio(ElencoGrid.transform.GetChild(LastIndex + 1).gameObject);
        }
    }

    /// <summary>
    /// Same clearing as CancellaElementi, but for the entry grid and its scroll bar.
    /// </summary>
    private void CancellaElementiElenco()
    {
        Transform[] trans;
        trans = ElencoGrid.GetComponentsInChildren<Transform>();
        
        foreach (Transform child in trans)
        {
            if (child.name != "UIGrid")
            {
                NGUITools.Destroy(child.gameObject);
            }
        }
        ElencoGrid.GetComponent<UIGrid>().Reposition();
        ElencoGrid.transform.parent.parent.FindChild("VerticalScrollBar").GetComponent<UIScrollBar>().value = 0F;
    }

    /// <summary>
    /// Stores the tile's parsed id in GlobalGen, where the next scene can read it, and then loads
    /// the "Manuale" scene.
    /// </summary>
    public void ManualeArgomento(GameObject x)
    {
        GlobalGen.instance.IdArgomento = int.Parse(x.name);
        Application.LoadLevel("Manuale");
        MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
    }

    private System.Collections.IEnumerator ChiudeFinestraMsgBox()
    {
        yield return new WaitForSeconds(0.5F);
        NGUITools.SetActive(MessageBox, false);
    }

    /// <summary>
    /// OK and Cancel close the message box the same way and do nothing else.
    /// </summary>
    public void MessaggioOk()
    {
        if (animatorWindowsMsgBox)
        {
            animatorWindowsMsgBox.SetTrigger(chiudiHash);
        }
        StartCoroutine("ChiudeFinestraMsgBox");
    }

    public void MessaggioAnnulla()
    {
        if (animatorWindowsMsgBox)
        {
            animatorWindowsMsgBox.SetTrigger(chiudiHash);
        }
        StartCoroutine("ChiudeFinestraMsgBox");
    }

    /// <summary>
    /// Each Android Escape press closes one level, checked in this order: detail, then entry list,
    /// then chapter list. When none is open it leaves the scene.
    /// </summary>
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (NGUITools.GetActive(WindowDettaglio) == true)
                {
                    BackDettaglio();
                }
                else if (NGUITools.GetActive(WindowElenco) == true)
                {
                    BackElenco();
                }
                else if (NGUITools.GetActive(WindowPerArgomento) == true)
                {
                    BackPerArgomento();
                }
                else
                {
                    Back();                    
                }
            }
        }
    }
}
