/*
 * Rewrites Android build settings in place by text search. One pair of methods patches meta-data
 * values and screen orientation in the plugin AndroidManifest.xml, and the other patches company,
 * product, package name and version entries in ProjectSettings.asset. Both work line by line: they
 * read every line, change each line that contains the key, and write the whole file back, doing
 * nothing if the file is missing. The paths are built from Environment.CurrentDirectory, so they
 * point into the project only when that is the working directory.
 */
using System.IO;
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class AndroidMainfestScript : MonoBehaviour
{

    string fpath = Path.Combine(Environment.CurrentDirectory, "Assets", "Plugins", "Android", "AndroidManifest.xml");
    string fpath1 = Path.Combine(Environment.CurrentDirectory, "ProjectSettings", "ProjectSettings.asset");
    public string companeName = "aaaaaaaaaaa";
    public string productName = "aaaaaaaaaaa";
    public string packageName = "aaaaaaaaaaa";
    public string umentKey = "aaaaaaaaaaa";
    public string chinese_productName = "aaaaaaaaaaa";
    public string chinese_packageName = "aaaaaaaaaaa";
    public string chinese_umentKey = "aaaaaaaaaaa";
    public bool islandscape = false;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// The parameters shadow the fields of the same names, so the arguments are written, not the
    /// inspector values. islandscape picks the orientation string.
    /// </summary>
    public void init_pkg_value(string packageName,string umentKey)
    {
        //android AndroidManifest.xml
        ReplaceValue(this.fpath, "Package_Name", "android:value=\"", "\"", packageName);
        ReplaceValue(this.fpath, "UMENG_APPKEY", "android:value=\"", "\"", umentKey);
        if (islandscape)
        {
            ReplaceValue(this.fpath, "android:screenOrientation", "\"", "\"", "landscape");
        }
        else
        {
            ReplaceValue(this.fpath, "android:screenOrientation", "\"", "\"", "portrait");
        }
    }

    public void init_pkg_value1(string gamename,string company,string packageName)
    {
        ReplaceValue1(this.fpath1, "companyName", ": ", company);
        ReplaceValue1(this.fpath1, "productName", ": ", gamename);
        // The leading four spaces and colon select per-platform entry lines, and ReplaceValue1
        // changes only the one directly below applicationIdentifier.
        ReplaceValue1(this.fpath1, "    Android:", ": ", packageName);


        // Contains is case-sensitive, so the bundleVersion key does not also match the
        // AndroidBundleVersionCode line.
        ReplaceValue1(this.fpath1, "bundleVersion", ": ", "1.0");
        ReplaceValue1(this.fpath1, "AndroidBundleVersionCode", ": ", "1");



    }



    /// <summary>
    /// Every matching line is rewritten, not just the first, and each one goes through replace,
    /// which needs both markers after the key.
    /// </summary>
    public void ReplaceValue(string fpath, string key, string startMark, string endMark, string newValue)
    {
        print(newValue);
        if (File.Exists(fpath))
        {
            string[] lines = File.ReadAllLines(fpath);
            for (int i = 0; i < lines.Length; i++)
            {
                // 如果包含
                if (lines[i].Contains(key))
                {
                    // 替换源码中查询到的字符串
                    lines[i] = replace(lines[i], key, startMark, endMark, newValue);
                }
            }

            File.WriteAllLines(fpath, lines);
        }
    }
    public void ReplaceValue1(string fpath, string key, string separator, string newValue)
    {
        print(newValue);
        string last = "";
        if (File.Exists(fpath))
        {
            string[] lines = File.ReadAllLines(fpath);
            for (int i = 0; i < lines.Length; i++)
            {
                // 如果包含
                if (lines[i].Contains(key))
                {
                    // Regex.Split treats separator as a pattern, and ': ' has no special
                    // characters. So "companyName: Old Co" splits into "companyName" and "Old Co",
                    // and the old value is then replaced inside the line.
                    string[] sArray = Regex.Split(lines[i], separator, RegexOptions.IgnoreCase);
                    if (sArray[0].Equals("    Android"))
                    {
                        // Only the entry under applicationIdentifier is the package name; other
                        // per-platform Android entries keep their value.
                        if (last.Contains("applicationIdentifier"))
                        {
                            lines[i] = lines[i].Replace(sArray[1], newValue);
                        }
                    }
                    else
                    {
                        lines[i] = lines[i].Replace(sArray[1], newValue);
                    }
                }
                // last holds the previous line after any change. It is used to find the entry that
                // follows applicationIdentifier.
                last = lines[i];
            }

            File.WriteAllLines(fpath, lines);
        }
    }

    /// <summary>
    /// Keeps text up to the opening marker found after key, puts newValue in place of the old
    /// value and keeps the rest from the closing marker on.
    /// </summary>
    public string replace(String totalStr, String key, String startMark, String endMark, String newValue)
    {
        // 切割字符串
        int index = totalStr.IndexOf(key);
        // 【0---.......】
        String before = totalStr.Substring(0, index);
        // 【.......------------------】
        String bodyAndAfter = totalStr.Substring(index, totalStr.Length - index);
        // 切割后边部分字符串
        int index2 = bodyAndAfter.IndexOf(startMark);
        // 【android:value="】
        String body = bodyAndAfter.Substring(0, index2 + startMark.Length);
        // 【------------------"   />】
        String after = bodyAndAfter.Substring(index2 + startMark.Length, bodyAndAfter.Length - (index2 + startMark.Length));
        // 切割else部分的字符串
        int index3 = after.IndexOf(endMark);
        // 【   />】
        // If either marker is missing IndexOf gives -1 and Substring throws.
        after = after.Substring(index3, after.Length - index3);
        // Example: with key UMENG_APPKEY, startMark android:value=" and endMark ", the line
        // android:name="UMENG_APPKEY" android:value="old"/> becomes the same line with new in
        // place of old.
        return before + body + newValue + after;
    }
}
