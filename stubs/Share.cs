// Stand-in for the native share plug-in: nothing opens; it prints what it shares.
using System;

public static class Share
{
    public static void CallShare(string title, string text, string url)
    {
        Console.WriteLine("share: " + title + " | " + text + " | " + url);
    }
}
