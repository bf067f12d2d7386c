// Stand-in for the host program's plug-in API (Brarovo.Front.Api): declarations only.
using System;
using System.Collections.Generic;
using Brarovo.Front.Api.Data.View;

namespace Brarovo.Front.Api.UI
{
    public enum ButtonWidth
    {
        OneSixth,
    }

    public interface IViewManager
    {
        void ShowOkPopup(string title, string message);

        void ShowClosePopup(string title, string message);

        void ShowErrorPopup(string message, string title = null);

        bool ShowOkCancelPopup(string title, string message, string okButtonText, string cancelButtonText);

        bool ShowYesNoPopup(string title, string message);

        string ShowKeyboard(string caption, string initialText, bool isMultiline = false);

        T ShowChooserPopup<T>(string title, IList<T> items, Func<T, string> getItemText, T selectedItem, ButtonWidth buttonWidth);

        InputDialogResult ShowInputDialog(string caption, InputDialogTypes type, int initialValue);
    }
}

namespace Brarovo.Front.Api.Data.View
{
    public enum InputDialogTypes
    {
        Int,
    }

    public class InputDialogResult
    {
    }

    public class NumberInputDialogResult : InputDialogResult
    {
        public NumberInputDialogResult(int number)
        {
            Number = number;
        }

        public int Number { get; }
    }
}
