/*
 * Names the three schemas that saved item dictionaries are tagged with.
 */
namespace GameDataEditor
{
    public class GDESchemaKeys
    {
	#region data Schema Names

        public static string NickName = "NickName";
        public static string Skin = "Skin";
        public static string Shop = "Shop";
	#endregion
    }
}
