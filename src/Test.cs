using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SQLite4Unity3d;


public class Test : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartSync();
    }
    
	
	
    // this part is for testing purposes, to ensure sample data can be pulled from the db
    private void StartSync()
    {
        // open connection
		Basedati sqlcomando = new Basedati("basedati.db");


        // this is a normal query
        IEnumerable<ARGOMENTI> argomenti = sqlcomando.con.Table<ARGOMENTI>();
		// Table<T> is lazy, so the rows are read from the database during this loop.
		foreach (ARGOMENTI element in argomenti)
		{
			print (element._id + " " + element.testo);
			
		}

		// this is how to pick a specific record
		ARGOMENTI prova = sqlcomando.con.Get<ARGOMENTI>(3);
		// Get looks up by primary key and throws if no row has key 3.
		print(" primary key = 3:  "  + prova._id + " " + prova.testo); 
		prova.testo = prova.testo + "xxxxx";

		// The row is matched on its primary key, so each run appends another "xxxxx".
		sqlcomando.con.Update (prova);



		ARGOMENTI prova2 = new ARGOMENTI ();
		prova2.testo = "TESTO NUOVO";
		prova2.completamento=3;
		prova2.percentuale=4;

		// Each run adds one more row.
		sqlcomando.con.Insert(prova2);
		print ("AGGIUNTO");



      
        // close DB connection
        sqlcomando.con.Close();
    }

    void ToConsole(IEnumerable<ARGOMENTI> tabella)
    {
        foreach (ARGOMENTI structure in tabella)
            Debug.Log(structure.ToString());
    }
}
