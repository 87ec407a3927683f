// Stands in for the Android platform's alert dialogs, action sheets and prompts: they wait on the screen until answered with ok, cancel or choose.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    static class Dialogs
    {
        static readonly object subscriber = new object();
        static readonly List<object> open = new List<object>();

        /// <summary>
        /// Where the real platform shows a native dialog window for each alert, action sheet or
        /// prompt message, this stub only queues the arguments. The first one in the queue is drawn
        /// as text by Render and is answered only through Answer, which calls SetResult.
        /// </summary>
        public static void Subscribe()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, args) => Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, args) => Add(args));
            MessagingCenter.Subscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName, (page, args) => Add(args));
        }

        static void Add(object dialog)
        {
            lock (open)
                open.Add(dialog);
        }

        public static bool HasOpen()
        {
            lock (open)
                return open.Count > 0;
        }

        static object Current
        {
            get
            {
                lock (open)
                    return open.FirstOrDefault();
            }
        }

        static void Close(object dialog)
        {
            lock (open)
                open.Remove(dialog);
        }

        static List<string> Choices(ActionSheetArguments sheet)
        {
            var choices = new List<string>();
            if (sheet.Destruction != null)
                choices.Add(sheet.Destruction);
            if (sheet.Buttons != null)
                choices.AddRange(sheet.Buttons.Where(b => b != null));
            return choices;
        }

        public static void Render(StringBuilder output)
        {
            var dialog = Current;
            if (dialog is AlertArguments alert)
            {
                output.AppendLine("+-- Alert" + (string.IsNullOrEmpty(alert.Title) ? "" : ": " + alert.Title));
                if (!string.IsNullOrEmpty(alert.Message))
                    output.AppendLine("| " + alert.Message.Replace("\n", "\n| "));
                output.AppendLine("| " + (alert.Accept != null ? "[ok] " + alert.Accept + "   " : "") + (alert.Cancel != null ? (alert.Accept != null ? "[cancel] " : "[ok] ") + alert.Cancel : ""));
            }
            else if (dialog is ActionSheetArguments sheet)
            {
                output.AppendLine("+-- Action sheet" + (string.IsNullOrEmpty(sheet.Title) ? "" : ": " + sheet.Title));
                var choices = Choices(sheet);
                for (var i = 0; i < choices.Count; i++)
                    output.AppendLine($"| [choose {i + 1}] {choices[i]}");
                if (sheet.Cancel != null)
                    output.AppendLine("| [cancel] " + sheet.Cancel);
            }
            else if (dialog is PromptArguments prompt)
            {
                output.AppendLine("+-- Prompt" + (string.IsNullOrEmpty(prompt.Title) ? "" : ": " + prompt.Title));
                if (!string.IsNullOrEmpty(prompt.Message))
                    output.AppendLine("| " + prompt.Message);
                output.AppendLine($"| [ok <text>] {prompt.Accept}   [cancel] {prompt.Cancel}   ({prompt.Placeholder}{(string.IsNullOrEmpty(prompt.InitialValue) ? "" : ", now: " + prompt.InitialValue)})");
            }
        }

        public static string Answer(string verb, string argument)
        {
            var dialog = Current;
            if (dialog == null)
                return "No alert or action sheet is open.";
            if (dialog is AlertArguments alert)
            {
                if (verb == "choose")
                    return "This alert has no choices: answer with ok or cancel.";
                Close(alert);
                alert.SetResult(verb == "ok" && alert.Accept != null);
                return null;
            }
            if (dialog is ActionSheetArguments sheet)
            {
                if (verb == "cancel" || (verb == "ok" && string.IsNullOrEmpty(argument)))
                {
                    Close(sheet);
                    sheet.SetResult(sheet.Cancel);
                    return null;
                }
                var choices = Choices(sheet);
                string choice = null;
                if (int.TryParse(argument, out var index) && index >= 1 && index <= choices.Count)
                    choice = choices[index - 1];
                else
                    choice = choices.FirstOrDefault(c => string.Equals(c, argument, System.StringComparison.OrdinalIgnoreCase));
                if (choice == null)
                    return $"No choice {argument}: choose 1 to {choices.Count}, or cancel.";
                Close(sheet);
                sheet.SetResult(choice);
                return null;
            }
            var prompt = (PromptArguments)dialog;
            if (verb == "choose")
                return "This prompt has no choices: answer with ok <text> or cancel.";
            Close(prompt);
            prompt.SetResult(verb == "ok" ? (argument ?? prompt.InitialValue ?? "") : null);
            return null;
        }
    }
}
