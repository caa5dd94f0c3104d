/// <summary>
/// Holds quiz questions and per-topic statistics as public-field records that a sort can order
/// through IComparable; each constructor copies its arguments into the fields in parameter order.
/// </summary>
public class DomandeQuiz : System.IComparable<DomandeQuiz> 
{ 
	public int ordinamento, _id, idargomento,myRisposta;
	public string num_min, testo, immagine,commento,indice,risposta;
	
	public DomandeQuiz(int newOrdinamento, int new_id, int newIdargomento, string newNum_min, string newTesto, string newImmagine,string newCommento,string newIndice,string newRisposta,int newMyRisposta) 
	{
		this.ordinamento = newOrdinamento;
		this._id = new_id; 
		this.idargomento = newIdargomento; 
		this.num_min = newNum_min;
		this.testo = newTesto;
		this.immagine = newImmagine;
		this.commento = newCommento;
		this.indice = newIndice;
		this.risposta = newRisposta;
		this.myRisposta = newMyRisposta; 
	} 
	public int CompareTo(DomandeQuiz other) 
	{ 
		if (other == null) 
		{ 
			// A null other sorts before any instance, so nulls in a sorted list come first.
			return 1; 
		} 
		// Sorts ascending by ordinamento; equal values return 0.
		return this.ordinamento.CompareTo(other.ordinamento); 
	} 
}  

public class TotaliStatistiche : System.IComparable<TotaliStatistiche>  
{ 
	public float percErrori; 
	public int domande, idargomento;
	
	public TotaliStatistiche(float newPercErrori, int newDomande, int newIdargomento) 
	{ 
		this.percErrori = newPercErrori;
		this.domande = newDomande;
		this.idargomento = newIdargomento;
	} 
	public int CompareTo(TotaliStatistiche other) 
	{ 
		if (other == null) 
		{ 
			return 1; 
		} 
		// Sorts ascending by percErrori, so the lowest error rate comes first; a NaN sorts before
		// every number.
		return this.percErrori.CompareTo(other.percErrori); 
	} 
}
