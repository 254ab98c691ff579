/*
 * Holds string keys for data items, grouped by schema: 200 NickName keys, 30 Skin keys and 3 Shop
 * keys. Each field name is a schema name from GDESchemaKeys, then an underscore, then an
 * identifier. Each value is the key string itself, so code can write GDEItemKeys.Shop_shop2
 * instead of the literal "shop2". The class holds nothing but these fields; each value is assigned
 * when the type initializes, and nothing here checks that a key exists in any loaded data.
 */
namespace GameDataEditor
{
    /// <summary>
    /// Every member is a public static string field rather than a const or readonly one, so any
    /// code can reassign a key at run time and all later readers see the new value. It also means
    /// these values cannot be used where C# needs a compile-time constant, such as a switch case
    /// label or an attribute argument. The class has no instance members, so creating an instance
    /// gains nothing.
    /// </summary>
    public class GDEItemKeys
    {
	#region NickName data keys

        /// <summary>
        /// NickName keys are the decimal numbers 1 through 200, with no padding or prefix, so
        /// NickName_7 holds "7" and NickName_150 holds "150"; in every field the suffix equals the
        /// value. Because the keys are bare digits, i.ToString() for an int i from 1 to 200 yields
        /// the same strings as these fields.
        /// </summary>
        public static string NickName_1 = "1";
        public static string NickName_2 = "2";
        public static string NickName_3 = "3";
        public static string NickName_4 = "4";
        public static string NickName_5 = "5";
        public static string NickName_6 = "6";
        public static string NickName_7 = "7";
        public static string NickName_8 = "8";
        public static string NickName_9 = "9";
        /// <summary>
        /// From here on the keys have two digits. Compared ordinally as strings, "10" sorts before
        /// "2", so a list of these keys sorted as strings does not follow numeric order.
        /// </summary>
        public static string NickName_10 = "10";
        public static string NickName_11 = "11";
        public static string NickName_12 = "12";
        public static string NickName_13 = "13";
        public static string NickName_14 = "14";
        public static string NickName_15 = "15";
        public static string NickName_16 = "16";
        public static string NickName_17 = "17";
        public static string NickName_18 = "18";
        public static string NickName_19 = "19";
        public static string NickName_20 = "20";
        public static string NickName_21 = "21";
        public static string NickName_22 = "22";
        public static string NickName_23 = "23";
        public static string NickName_24 = "24";
        public static string NickName_25 = "25";
        public static string NickName_26 = "26";
        public static string NickName_27 = "27";
        public static string NickName_28 = "28";
        public static string NickName_29 = "29";
        public static string NickName_30 = "30";
        public static string NickName_31 = "31";
        public static string NickName_32 = "32";
        public static string NickName_33 = "33";
        public static string NickName_34 = "34";
        public static string NickName_35 = "35";
        public static string NickName_36 = "36";
        public static string NickName_37 = "37";
        public static string NickName_38 = "38";
        public static string NickName_39 = "39";
        public static string NickName_40 = "40";
        public static string NickName_41 = "41";
        public static string NickName_42 = "42";
        public static string NickName_43 = "43";
        public static string NickName_44 = "44";
        public static string NickName_45 = "45";
        public static string NickName_46 = "46";
        public static string NickName_47 = "47";
        public static string NickName_48 = "48";
        public static string NickName_49 = "49";
        public static string NickName_50 = "50";
        public static string NickName_51 = "51";
        public static string NickName_52 = "52";
        public static string NickName_53 = "53";
        public static string NickName_54 = "54";
        public static string NickName_55 = "55";
        public static string NickName_56 = "56";
        public static string NickName_57 = "57";
        public static string NickName_58 = "58";
        public static string NickName_59 = "59";
        public static string NickName_60 = "60";
        public static string NickName_61 = "61";
        public static string NickName_62 = "62";
        public static string NickName_63 = "63";
        public static string NickName_64 = "64";
        public static string NickName_65 = "65";
        public static string NickName_66 = "66";
        public static string NickName_67 = "67";
        public static string NickName_68 = "68";
        public static string NickName_69 = "69";
        public static string NickName_70 = "70";
        public static string NickName_71 = "71";
        public static string NickName_72 = "72";
        public static string NickName_73 = "73";
        public static string NickName_74 = "74";
        public static string NickName_75 = "75";
        public static string NickName_76 = "76";
        public static string NickName_77 = "77";
        public static string NickName_78 = "78";
        public static string NickName_79 = "79";
        public static string NickName_80 = "80";
        public static string NickName_81 = "81";
        public static string NickName_82 = "82";
        public static string NickName_83 = "83";
        public static string NickName_84 = "84";
        public static string NickName_85 = "85";
        public static string NickName_86 = "86";
        public static string NickName_87 = "87";
        public static string NickName_88 = "88";
        public static string NickName_89 = "89";
        public static string NickName_90 = "90";
        public static string NickName_91 = "91";
        public static string NickName_92 = "92";
        public static string NickName_93 = "93";
        public static string NickName_94 = "94";
        public static string NickName_95 = "95";
        public static string NickName_96 = "96";
        public static string NickName_97 = "97";
        public static string NickName_98 = "98";
        public static string NickName_99 = "99";
        /// <summary>
        /// Three-digit keys start here. The same string ordering places "100" between "10" and
        /// "11", because "10" is a prefix of "100" and '0' sorts before '1'.
        /// </summary>
        public static string NickName_100 = "100";
        public static string NickName_101 = "101";
        public static string NickName_102 = "102";
        public static string NickName_103 = "103";
        public static string NickName_104 = "104";
        public static string NickName_105 = "105";
        public static string NickName_106 = "106";
        public static string NickName_107 = "107";
        public static string NickName_108 = "108";
        public static string NickName_109 = "109";
        public static string NickName_110 = "110";
        public static string NickName_111 = "111";
        public static string NickName_112 = "112";
        public static string NickName_113 = "113";
        public static string NickName_114 = "114";
        public static string NickName_115 = "115";
        public static string NickName_116 = "116";
        public static string NickName_117 = "117";
        public static string NickName_118 = "118";
        public static string NickName_119 = "119";
        public static string NickName_120 = "120";
        public static string NickName_121 = "121";
        public static string NickName_122 = "122";
        public static string NickName_123 = "123";
        public static string NickName_124 = "124";
        public static string NickName_125 = "125";
        public static string NickName_126 = "126";
        public static string NickName_127 = "127";
        public static string NickName_128 = "128";
        public static string NickName_129 = "129";
        public static string NickName_130 = "130";
        public static string NickName_131 = "131";
        public static string NickName_132 = "132";
        public static string NickName_133 = "133";
        public static string NickName_134 = "134";
        public static string NickName_135 = "135";
        public static string NickName_136 = "136";
        public static string NickName_137 = "137";
        public static string NickName_138 = "138";
        public static string NickName_139 = "139";
        public static string NickName_140 = "140";
        public static string NickName_141 = "141";
        public static string NickName_142 = "142";
        public static string NickName_143 = "143";
        public static string NickName_144 = "144";
        public static string NickName_145 = "145";
        public static string NickName_146 = "146";
        public static string NickName_147 = "147";
        public static string NickName_148 = "148";
        public static string NickName_149 = "149";
        public static string NickName_150 = "150";
        public static string NickName_151 = "151";
        public static string NickName_152 = "152";
        public static string NickName_153 = "153";
        public static string NickName_154 = "154";
        public static string NickName_155 = "155";
        public static string NickName_156 = "156";
        public static string NickName_157 = "157";
        public static string NickName_158 = "158";
        public static string NickName_159 = "159";
        public static string NickName_160 = "160";
        public static string NickName_161 = "161";
        public static string NickName_162 = "162";
        public static string NickName_163 = "163";
        public static string NickName_164 = "164";
        public static string NickName_165 = "165";
        public static string NickName_166 = "166";
        public static string NickName_167 = "167";
        public static string NickName_168 = "168";
        public static string NickName_169 = "169";
        public static string NickName_170 = "170";
        public static string NickName_171 = "171";
        public static string NickName_172 = "172";
        public static string NickName_173 = "173";
        public static string NickName_174 = "174";
        public static string NickName_175 = "175";
        public static string NickName_176 = "176";
        public static string NickName_177 = "177";
        public static string NickName_178 = "178";
        public static string NickName_179 = "179";
        public static string NickName_180 = "180";
        public static string NickName_181 = "181";
        public static string NickName_182 = "182";
        public static string NickName_183 = "183";
        public static string NickName_184 = "184";
        public static string NickName_185 = "185";
        public static string NickName_186 = "186";
        public static string NickName_187 = "187";
        public static string NickName_188 = "188";
        public static string NickName_189 = "189";
        public static string NickName_190 = "190";
        public static string NickName_191 = "191";
        public static string NickName_192 = "192";
        public static string NickName_193 = "193";
        public static string NickName_194 = "194";
        public static string NickName_195 = "195";
        public static string NickName_196 = "196";
        public static string NickName_197 = "197";
        public static string NickName_198 = "198";
        public static string NickName_199 = "199";
        /// <summary>
        /// This is the last NickName key, so the range ends at 200. A key added after it keeps the
        /// pattern only if its value is the digit string of its own field suffix, for example
        /// NickName_201 holding "201".
        /// </summary>
        public static string NickName_200 = "200";
	#endregion

	#region Skin data keys

        /// <summary>
        /// Skin keys differ from the NickName keys in that each value carries a word prefix: "skin"
        /// followed by a number from 1 to 30. The field name repeats the value after the Skin_
        /// schema prefix, so Skin_skin12 holds "skin12". Because of the word prefix, none of these
        /// strings can equal a bare-digit NickName key, even when the numbers match.
        /// </summary>
        public static string Skin_skin1 = "skin1";
        public static string Skin_skin2 = "skin2";
        public static string Skin_skin3 = "skin3";
        public static string Skin_skin4 = "skin4";
        public static string Skin_skin5 = "skin5";
        public static string Skin_skin6 = "skin6";
        public static string Skin_skin7 = "skin7";
        public static string Skin_skin8 = "skin8";
        public static string Skin_skin9 = "skin9";
        public static string Skin_skin10 = "skin10";
        public static string Skin_skin11 = "skin11";
        public static string Skin_skin12 = "skin12";
        public static string Skin_skin13 = "skin13";
        public static string Skin_skin14 = "skin14";
        public static string Skin_skin15 = "skin15";
        public static string Skin_skin16 = "skin16";
        public static string Skin_skin17 = "skin17";
        public static string Skin_skin18 = "skin18";
        public static string Skin_skin19 = "skin19";
        public static string Skin_skin20 = "skin20";
        public static string Skin_skin21 = "skin21";
        public static string Skin_skin22 = "skin22";
        public static string Skin_skin23 = "skin23";
        public static string Skin_skin24 = "skin24";
        public static string Skin_skin25 = "skin25";
        public static string Skin_skin26 = "skin26";
        public static string Skin_skin27 = "skin27";
        public static string Skin_skin28 = "skin28";
        public static string Skin_skin29 = "skin29";
        /// <summary>
        /// This is the last Skin key, "skin30". Sorted as strings, "skin10" through "skin19" come
        /// before "skin2", just as the digit keys do.
        /// </summary>
        public static string Skin_skin30 = "skin30";
	#endregion

	#region Shop data keys

        /// <summary>
        /// Shop keys follow the Skin pattern, using the word "shop", and run only from 1 to 3;
        /// Shop_shop1 holds "shop1". GDEShopData takes its item key as a string in its constructor
        /// and in LoadFromDict, so these values can be passed there directly.
        /// </summary>
        public static string Shop_shop1 = "shop1";
        public static string Shop_shop2 = "shop2";
        public static string Shop_shop3 = "shop3";
	#endregion
    }
}
