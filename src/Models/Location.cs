/*
 * Bindable location record. Most text properties store into a private field and then raise
 * PropertyChanged for their own name, so bound views refresh on each assignment. Id, AccountId,
 * ParentLocationId and Timezone are plain auto-properties that raise nothing. The two properties
 * marked JsonIgnore stay out of Newtonsoft serialization and exist only in memory.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Melvavel.Models
{
    public class Location : BindableModel
    {
        public long Id { get; set; }
        public long AccountId { get; set; }
        /// <summary>
        /// Raises only when the whole list is replaced; adding users to or removing them from the
        /// existing List&lt;User&gt; sends no event.
        /// </summary>
        public List<User> LocationUsers
        {
            get { return this.locationUsers; }
            set
            {
                this.locationUsers = value;
                // Through BindableModel the lambda yields the name "LocationUsers", so renaming
                // the property keeps the event name in step.
                this.RaisePropertyChanged(() => this.LocationUsers);
            }
        }

        public string Address1
        {
            get
            {
                return this._address1;
            }

            // Raises on every set, even when the new value equals the old one; the other notifying
            // setters below work the same way.
            set
            {
                this._address1 = value;
                this.RaisePropertyChanged(() => this.Address1);
            }
        }

        public string Address2
        {
            get
            {
                return this._address2;
            }

            set
            {
                this._address2 = value;
                this.RaisePropertyChanged(() => this.Address2);
            }
        }

        public string City
        {
            get
            {
                return this._city;
            }

            set
            {
                this._city = value;
                this.RaisePropertyChanged(() => this.City);
            }
        }

        public string Description
        {
            get
            {
                return this._description;
            }

            set
            {
                this._description = value;
                this.RaisePropertyChanged(() => this.Description);
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                this._name = value;
                this.RaisePropertyChanged(() => this.Name);
            }
        }

        /// <summary>
        /// Plain auto-property: changing it sends no PropertyChanged, unlike Name or City.
        /// </summary>
        public long ParentLocationId { get; set; }
        public string State
        {
            get
            {
                return this._state;
            }

            set
            {
                this._state = value;
                this.RaisePropertyChanged(() => this.State);
            }
        }

        /// <summary>
        /// Also plain, so a bound view won't see changes to Timezone.
        /// </summary>
        public int Timezone { get; set; }
        public string Zip
        {
            get
            {
                return this._zip;
            }

            set
            {
                this._zip = value;
                this.RaisePropertyChanged(() => this.Zip);
            }
        }

        public string Country
        {
            get
            {
                return this._country;
            }

            set
            {
                this._country = value;
                this.RaisePropertyChanged(() => this.Country);
            }
        }


        /// <summary>
        /// JsonIgnore keeps Edit and ConcreteId out of Newtonsoft JSON, so they are neither written
        /// out nor filled in during deserialization.
        /// </summary>
        [JsonIgnore]
        public bool Edit { get; set; } = false;

        [JsonIgnore]
        public long ConcreteId { get; set; }

        /// <summary>
        /// Backing fields for the notifying properties; writing to them directly skips the event.
        /// </summary>
        private string _address1, _address2, _city, _description, _name, _state, _zip, _country;
        private List<User> locationUsers;
    }
}
