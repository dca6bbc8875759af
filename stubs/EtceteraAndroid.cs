// Stand-in for the Android mail-composer plug-in: it prints the mail it would open.
using UnityEngine;

public class EtceteraAndroid
{
    public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
    {
        Engine.Out.WriteLine("mail to " + toAddress + ", subject \"" + subject + "\"" + (isHTML ? ", HTML" : string.Empty));
    }
}
