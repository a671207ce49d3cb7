/*
 * Keeps log lines in memory; after Show activates the object and finds a child Text, each appended
 * line rewrites that Text with every line joined by newlines.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// On-screen debug log: keeps the lines, Show() puts them on its Text.
public class ZDebug : MonoBehaviour
{
    static ZDebug ins;
    public static ZDebug Ins { get { return ins; } }

    private List<string> lines = new List<string>();
    private Text txtLog;

    void Awake()
    {
        ins = this;
    }

    public void AppendLine(string line)
    {
        lines.Add(line);
        if (txtLog != null) {
            txtLog.text = string.Join("\n", lines.ToArray());
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // Passing true includes inactive children, so a hidden Text is still found.
        txtLog = GetComponentInChildren<Text>(true);
        if (txtLog != null) {
            txtLog.gameObject.SetActive(true);
            txtLog.text = string.Join("\n", lines.ToArray());
        }
    }
}
