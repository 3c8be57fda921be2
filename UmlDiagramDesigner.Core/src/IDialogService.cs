/*
 * Shows messages or exceptions, optionally with extra text, and asks a question whose answer comes
 * back as a bool.
 */
using System;

namespace UmlDiagramDesigner.Core
{
    public interface IDialogService
    {
        void Display(string message);
        void Display(Exception exception);
        void Display(Exception exception, string additionalInfo);
        bool Ask(string question);
    }
}
