/*
 * Lists the fixed species ids, each encoded as size*1000 + model id like EnemyID.GetSpecies, and
 * splits a species id back apart; for example, 3005 gives size 3 and model 5.
 */
using Geo.Common.Enemy;

public class EnemyMasterID
{
	/// <summary>
	/// Returns a new array on each call, so callers may modify it. It holds the same fifteen values
	/// as the constants below.
	/// </summary>
	public static int[] GetAllEnemySpeciesID()
	{
		return new int[]
		{
			1001,
			1002,
			1003,
			1006,
			2001,
			2003,
			2005,
			2006,
			2007,
			3001,
			3002,
			3005,
			3006,
			3007,
			4001
		};
	}

	public static EnemySize SpeciesToSize(int _species_id)
	{
		return (EnemySize)(_species_id / 1000);
	}

	public static int SpecisToModelID(int _spesies_id)
	{
		return _spesies_id % 1000;
	}

	public const int OGRETAIL = 1001;

	public const int DREADPIKE = 1002;

	public const int NIGHTHOLLOW = 1003;

	public const int ZYGOTE = 1006;

	public const int UKONVASARA = 2001;

	public const int KONGOU = 2003;

	public const int ARLECCHINO = 2005;

	public const int CHIYOU = 2006;

	public const int KIRIN = 2007;

	public const int OUROBOROS = 3001;

	public const int VAJRA = 3002;

	public const int CHERNOBOG = 3005;

	public const int QUADRIGA = 3006;

	public const int TEZCATLIPOCA = 3007;

	public const int KUBERA = 4001;
}
