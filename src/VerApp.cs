/// <summary>
/// Which app this build is: a bought copy that must be activated at the school once, or the school's free one.
/// </summary>
public enum VerApp
{
	COMPERATA_SENZA_LICENZA = 0,
	FreeScuolaGuida
}
