/*
 * Implements the dialog service with WPF message boxes that all share one caption; exceptions show
 * only their Message text, with an error icon.
 */
using System;
using System.Windows;
using UmlDiagramDesigner.Core;

namespace UmlDiagramDesigner.Services
{
    /// <summary>
    /// Shows messages and questions in WPF message boxes.
    /// </summary>
    public class WpfDialogService : IDialogService
    {
        private const string Caption = "UML Diagram Designer";

        public void Display(string message)
        {
            MessageBox.Show(message, Caption);
        }

        public void Display(Exception exception)
        {
            MessageBox.Show(exception.Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void Display(Exception exception, string additionalInfo)
        {
            // The extra text comes first, on its own line, above the exception's message.
            MessageBox.Show($"{additionalInfo}{Environment.NewLine}{exception.Message}", Caption,
                MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public bool Ask(string question)
        {
            // Only a Yes answer returns true.
            return MessageBox.Show(question, Caption, MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                   MessageBoxResult.Yes;
        }
    }
}
