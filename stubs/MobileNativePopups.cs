// Stand-in for the MobileNativePopups plug-in, the phone's own dialog: it prints the dialog and
// answers with its first button.
using System;

namespace TheNextFlow.UnityPlugins
{
    public static class MobileNativePopups
    {
        public static void OpenAlertDialog(string title, string message, string accept, string neutral, string cancel,
            Action onAccept, Action onNeutral, Action onCancel)
        {
            Console.WriteLine("Dialog: " + title + " " + message + " [" + accept + "] [" + neutral + "] [" + cancel + "] -> " + accept);
            onAccept();
        }
    }
}
