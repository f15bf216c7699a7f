/*
 * Bindable report request. The serial numbers, recipients, password and format each store into a
 * private field and raise PropertyChanged for their own name. RequestCreated and Requestor are
 * plain auto-properties and raise nothing.
 */
using Melvavel.Enums;
using System;
using System.Collections.Generic;

namespace Melvavel.Models
{
    public class ReportParameters : BindableModel
    {
        /// <summary>
        /// Raises only when the list itself is replaced; changing the list's contents sends no
        /// event.
        /// </summary>
        public List<string> SerialNumber
        {
            get => this._serialNumber;
            set
            {
                this._serialNumber = value;
                this.RaisePropertyChanged(() => this.SerialNumber);
            }
        }
        /// <summary>
        /// Held as one string, not a list; nothing in this class splits it.
        /// </summary>
        public string Recipients
        {
            get => this._recipients;
            set
            {
                this._recipients = value;
                this.RaisePropertyChanged(() => this.Recipients);
            }
        }
        public string Password
        {
            get
            {
                return this._password;
            }

            set
            {
                this._password = value;
                this.RaisePropertyChanged(() => this.Password);
            }
        }
        public ReportFormat ReportType
        {
            get { return this._reportType; }
            set
            {
                this._reportType = value;
                this.RaisePropertyChanged(() => this.ReportType);
            }
        }
        /// <summary>
        /// Plain auto-properties: setting them notifies no bound view.
        /// </summary>
        public DateTime RequestCreated { get; set; }
        public string Requestor { get; set; }

        private List<string> _serialNumber;
        private string _recipients;
        private string _password;
        private ReportFormat _reportType;
    }
}
