/// <summary>
/// Card layouts of levels 120 and on, in CardDefTable0's form. No such level is played yet.
/// </summary>
public class CardDefTable2
{
	public static string[] TabDef0 = new string[0];
}
