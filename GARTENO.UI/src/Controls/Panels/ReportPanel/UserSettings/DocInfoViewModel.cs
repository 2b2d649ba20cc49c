/*
 * Exposes report title, subject and author for binding by passing them through to a
 * DocInfoSettings object, with Load and Save forwarded to it. Separate watermark values stand in
 * for any field left empty. ToPrinterDocInfo copies the fields into a new instance and replaces
 * null or empty ones with the matching watermark.
 */
using GARTENO.UI.Base;
using GARTENO.UI.Interfaces.ReportPrinting;
using System;

namespace GARTENO.UI.Controls.Panels.ReportPanel.UserSettings
{
    internal class DocInfoViewModel : ViewModelBase, IDocInfoData
    {
        public DocInfoViewModel()
        {
            Info = new DocInfoSettings();
        }

        public DocInfoSettings Info { get; }

        public void Load()
        {
            Info.Load();
        }

        public void Save()
        {
            Info.Save();
        }


        /// <summary>
        /// The value is compared with the stored one before writing, so both the settings object
        /// and this view model raise change notice only on a real change.
        /// </summary>
        public string Title
        {
            get => Info.Title;
            set
            {
                if (Title == value) { return; }
                Info.Title = value;
                OnPropertyChanged();
            }
        }

        public string Subject
        {
            get => Info.Subject;
            set
            {
                if (Subject == value) { return; }
                Info.Subject = value;
                OnPropertyChanged();
            }
        }

        public string Author
        {
            get => Info.Author;
            set
            {
                if (Author == value) { return; }
                Info.Author = value;
                OnPropertyChanged();
            }
        }

        private string _titleWM = "Modbus Report";
        public string TitleWatermark
        {
            get => _titleWM;
            set
            {
                if (_titleWM == value) { return; }
                _titleWM = value;
                OnPropertyChanged();
            }
        }

        private string _subjectWM = "Modbus Report";
        public string SubjectWatermark
        {
            get => _subjectWM;
            set
            {
                if (_subjectWM == value) { return; }
                _subjectWM = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The author fallback is the user name of the account running the application, read once
        /// when the object is created.
        /// </summary>
        private string _hostUserName = Environment.UserName;
        public string AuthorWatermark
        {
            get => _hostUserName;
            set
            {
                if (_hostUserName == value) { return; }
                _hostUserName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Example: an empty Title, a Subject of "Pump test" and a null Author give the title
        /// "Modbus Report", the subject "Pump test" and the current user name as author. The result
        /// has its own unloaded DocInfoSettings, so it is detached from the saved values.
        /// </summary>
        public IDocInfoData ToPrinterDocInfo()
        {
            // If any is missing, set it to the watermark
            string newTitle = string.IsNullOrEmpty(Title) ? TitleWatermark : Title;
            string newSubject = string.IsNullOrEmpty(Subject) ? SubjectWatermark : Subject;
            string newAuthor = string.IsNullOrEmpty(Author) ? AuthorWatermark : Author;

            // return as new doc info
            return new DocInfoViewModel()
            {
                Title = newTitle,
                Subject = newSubject,
                Author = newAuthor
            };
        }
    }
}
