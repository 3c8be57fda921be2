/*
 * Fakes the dialog service for tests by logging every displayed message and asked question in
 * order, and answering all questions with the settable Answer.
 */
using System;
using System.Collections.Generic;
using UmlDiagramDesigner.Core;

namespace UmlDiagramDesigner.Test.Mocks
{
    /// <summary>
    /// Records the messages shown and answers every question with Answer.
    /// </summary>
    internal class DialogServiceMock : IDialogService
    {
        public List<string> Messages { get; } = new List<string>();

        public List<string> Questions { get; } = new List<string>();

        public bool Answer { get; set; }

        public void Display(string message)
        {
            Messages.Add(message);
        }

        public void Display(Exception exception)
        {
            Messages.Add(exception.Message);
        }

        public void Display(Exception exception, string additionalInfo)
        {
            // The extra text comes first, then the exception's message, separated by one space.
            Messages.Add($"{additionalInfo} {exception.Message}");
        }

        public bool Ask(string question)
        {
            Questions.Add(question);
            // The same Answer is returned for every question until a test changes it.
            return Answer;
        }
    }
}
