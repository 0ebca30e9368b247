/*
 * Translation table read by LanguageManager.getLanguageText, which matches column 2 of a row and
 * returns column 1 or 2.
 */
using System;

public class LanguageConfig
{
	public static string[,] languageArray = new string[,] {
	 {"1.0","关卡 ","Level ","","","","","",""},
	 {"1.0","提示","HINT","","","","","",""},
	 {"1.0","胜利","You Win","","","","","",""},
	 {"1.0","关卡","LEVEL ","","","","","",""},
	 };

	public static String []arlarr=new string[]{ };
}
