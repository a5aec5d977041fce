// Stand-in for the phone's native message box plug-in: prints the title and message; nobody taps
// it, so OnComplete is raised by nothing here.
using System;

public class MobileNativeMessage
{
    public event Action OnComplete;

    public MobileNativeMessage(string title, string message)
    {
        UnityEngine.Debug.Log(title + ": " + message);
    }
}
