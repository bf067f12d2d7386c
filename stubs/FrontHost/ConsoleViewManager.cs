// Stand-in host program: the host's popups, shown as text; answers are read line by line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brarovo.Front.Api.Data.View;
using Brarovo.Front.Api.UI;

namespace FrontHost
{
    /// <summary>
    /// An empty line (or the end of the input) cancels a keyboard or chooser popup; yes/no and
    /// ok/cancel popups take "y" or "n".
    /// </summary>
    public class ConsoleViewManager : IViewManager
    {
        private readonly TextReader input;
        private readonly TextWriter output;

        public ConsoleViewManager(TextReader input, TextWriter output)
        {
            this.input = input;
            this.output = output;
        }

        public List<string> Shown { get; } = new List<string>();

        private void Show(string kind, string title, string message)
        {
            Shown.Add(message);
            output.WriteLine($"[{kind}] {title}");
            output.WriteLine(message);
        }

        private string Ask(string prompt)
        {
            output.Write(prompt + " > ");
            var answer = input.ReadLine();
            output.WriteLine();
            return answer;
        }

        public void ShowOkPopup(string title, string message) => Show("ok", title, message);

        public void ShowClosePopup(string title, string message) => Show("close", title, message);

        public void ShowErrorPopup(string message, string title = null) => Show("error", title, message);

        public bool ShowOkCancelPopup(string title, string message, string okButtonText, string cancelButtonText)
        {
            Show("ok/cancel", title, message);
            return Ask("y/n")?.Trim() == "y";
        }

        public bool ShowYesNoPopup(string title, string message)
        {
            Show("yes/no", title, message);
            return Ask("y/n")?.Trim() == "y";
        }

        public string ShowKeyboard(string caption, string initialText, bool isMultiline = false)
        {
            Show("keyboard", caption, initialText);
            var answer = Ask("text");
            return string.IsNullOrEmpty(answer) ? null : answer;
        }

        public T ShowChooserPopup<T>(string title, IList<T> items, Func<T, string> getItemText, T selectedItem, ButtonWidth buttonWidth)
        {
            Show("chooser", title, string.Join(Environment.NewLine, items.Select((item, i) => $"{i + 1}. {getItemText(item)}")));
            return int.TryParse(Ask("number"), out var number) && number >= 1 && number <= items.Count
                ? items[number - 1]
                : default(T);
        }

        public InputDialogResult ShowInputDialog(string caption, InputDialogTypes type, int initialValue)
        {
            Show("input", caption, initialValue.ToString());
            return int.TryParse(Ask("number"), out var number) ? new NumberInputDialogResult(number) : null;
        }
    }
}
