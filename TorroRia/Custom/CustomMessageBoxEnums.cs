namespace TorroRia.Custom
{
    /// <summary>The buttons that CustomMessageBox shows.</summary>
    public enum CustomMessageBoxButton
    {
        OK = 0,
        OKCancel = 1,
        YesNo = 2,
        YesNoCancel = 3
    }

    /// <summary>The icon that CustomMessageBox shows.</summary>
    public enum CustomMessageBoxIcon
    {
        None = 0,
        Error = 1,
        Question = 2,
        Warning = 3,
        Information = 4
    }

    /// <summary>The button that closed CustomMessageBoxWindow; None when the window was closed otherwise.</summary>
    public enum CustomMessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 3,
        No = 4
    }
}
