/// <summary>
/// Card layouts of levels 60 to 119, in CardDefTable0's form. No such level is played yet.
/// </summary>
public class CardDefTable1
{
	public static string[] TabDef0 = new string[0];
}
