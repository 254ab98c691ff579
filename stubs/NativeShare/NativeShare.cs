// Stand-in for the NativeShare plug-in: prints the share sheet a player would see.
using System;

public class NativeShare
{
    private string subject = "", text = "", title = "";
    public NativeShare SetSubject(string value) { subject = value; return this; }
    public NativeShare SetText(string value) { text = value; return this; }
    public NativeShare SetTitle(string value) { title = value; return this; }
    public void Share() => Console.WriteLine("[share sheet] " + title + " | subject: " + subject + " | text: " + text);
}
