using UnityEngine;

[System.Serializable]
public class inventory : MonoBehaviour
{
    public inventory()
    {
    }

	/// <summary>
	/// Each level getter prefers its "Temporar" key; only when that lookup yields -1, its default,
	/// does it fall back to the permanent key, defaulting to 0.
	/// </summary>
	public static int getNivelInvi() => (fs.GetInt("invizibilitateTemporar", -1) == -1) ? fs.GetInt("invizibilitate", 0) : fs.GetInt("invizibilitateTemporar", 0);
	public static int getNivelForta() => (fs.GetInt("campFortaTemporar", -1) == -1) ? fs.GetInt("campForta", 0) : fs.GetInt("campFortaTemporar", 0);
	public static int getNivelScutBomba() => (fs.GetInt("nivelScutBombaTemporar", -1) == -1) ? fs.GetInt("nivelScutBomba", 0) : fs.GetInt("nivelScutBombaTemporar", 0);
	public static int getNivelEMP()	=> (fs.GetInt("campElectroTemporar", -1) == -1) ? fs.GetInt("campElectro", 0) : fs.GetInt("campElectroTemporar", 0); 


	/* == SISTEM DE CALCUL CURENT SI VENIT == */

	public static int CatiBani()
	{
		// The total is rebuilt from two parts, e.g. 8 and 2 give 8 + 61 * 2 = 130.
		int Bani = fs.GetInt("banusubtire", 0) + 61 * fs.GetInt("banugros", 0);
		// A total whose XOR with 5273 differs from the third key is reported as 0.
		if((Bani ^ 5273) != fs.GetInt("banuascuns", 0)) {return 0;}
		return Bani;
	}

	public static void Venit(int cat)
	{
		// A failed check yields 0 here, so the new balance becomes just cat.
		int Bani = CatiBani();
		Bani += cat;
		// For 130, this stores 8 and 2, and the check key is rewritten so CatiBani accepts the new
		// total.
		fs.SetInt("banusubtire", Bani % 61);
		fs.SetInt("banugros", Bani / 61);
		fs.SetInt("banuascuns", Bani ^ 5273);
	}

	public static int CatXP()
	{
		// XP uses the money scheme split on 91, e.g. 200 is kept as 18 and 2.
		int Alice = fs.GetInt("alamic", 0) + 91 * fs.GetInt("alamare", 0);
		if((Alice ^ 5273) != fs.GetInt("alaverde", 0)) {return 0;}
		return Alice;
	}

	public static void VenitXP(int cat)
	{
		int Alice = CatXP();
		Alice += cat;
		fs.SetInt("alamic", Alice % 91);
		fs.SetInt("alamare", Alice / 91);
		fs.SetInt("alaverde", Alice ^ 5273);
	}

	public virtual void Main()
	{
		
	}
}
