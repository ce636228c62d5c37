/*
 * Pairs a log message with its stack text; Show draws both as GUILayout labels, so it must run
 * inside OnGUI.
 */
using UnityEngine;
public class logdata
{
    public string output = string.Empty;
    public string stack = string.Empty;
    public static logdata Init( string o,string s)
    {
        return new logdata { output = o, stack = s };
    }
    public void Show()
    {
        GUILayout.Label(output);
        GUILayout.Label(stack);
    }
}
