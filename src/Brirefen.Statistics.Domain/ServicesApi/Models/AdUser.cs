/*
 * Holds one user record as exchanged in JSON, with each property bound to a fixed camel-case key
 * through Newtonsoft.Json attributes. Both constructors end by calling the CustomInit hook, so any
 * value that hook sets replaces the constructor arguments. No property is validated or required.
 * Any value that is not supplied stays null, including the nullable object id and both lists.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.ServicesApi.Models
{
    public partial class AdUser
    {
        /// <summary>
        /// Initializes a new instance of the AdUser class.
        /// </summary>
        public AdUser()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the AdUser class.
        /// </summary>
        public AdUser(Guid? objectId = default(Guid?), string givenName = default(string), string surname = default(string), string displayName = default(string), System.Collections.Generic.IList<SignInName> signInNames = default(System.Collections.Generic.IList<SignInName>), string companyName = default(string), string streetAddress = default(string), string postalCode = default(string), string city = default(string), string stateProvince = default(string), string country = default(string), string function = default(string), string kindOfCompany = default(string), System.Collections.Generic.IList<AdGroup> groups = default(System.Collections.Generic.IList<AdGroup>))
        {
            // Every argument defaults to null, so a caller can name only the fields it has. For
            // example, passing just givenName and surname leaves the other twelve properties null.
            ObjectId = objectId;
            GivenName = givenName;
            Surname = surname;
            DisplayName = displayName;
            // The lists are stored by reference, not copied, so later changes the caller makes to
            // signInNames or groups show up in this object.
            SignInNames = signInNames;
            CompanyName = companyName;
            StreetAddress = streetAddress;
            PostalCode = postalCode;
            City = city;
            StateProvince = stateProvince;
            Country = country;
            Function = function;
            KindOfCompany = kindOfCompany;
            Groups = groups;
            // CustomInit runs after all the assignments, which is why it can override them;
            // calling it earlier would let the arguments overwrite its defaults.
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// The JSON key comes from PropertyName, not from the C# name. Renaming a property leaves
        /// the wire format unchanged, but editing the string changes which field is read and
        /// written.
        /// </summary>
        [JsonProperty(PropertyName = "objectId")]
        public Guid? ObjectId { get; set; }

        [JsonProperty(PropertyName = "givenName")]
        public string GivenName { get; set; }

        [JsonProperty(PropertyName = "surname")]
        public string Surname { get; set; }

        [JsonProperty(PropertyName = "displayName")]
        public string DisplayName { get; set; }

        [JsonProperty(PropertyName = "signInNames")]
        public System.Collections.Generic.IList<SignInName> SignInNames { get; set; }

        [JsonProperty(PropertyName = "companyName")]
        public string CompanyName { get; set; }

        [JsonProperty(PropertyName = "streetAddress")]
        public string StreetAddress { get; set; }

        [JsonProperty(PropertyName = "postalCode")]
        public string PostalCode { get; set; }

        [JsonProperty(PropertyName = "city")]
        public string City { get; set; }

        [JsonProperty(PropertyName = "stateProvince")]
        public string StateProvince { get; set; }

        [JsonProperty(PropertyName = "country")]
        public string Country { get; set; }

        [JsonProperty(PropertyName = "function")]
        public string Function { get; set; }

        [JsonProperty(PropertyName = "kindOfCompany")]
        public string KindOfCompany { get; set; }

        /// <summary>
        /// Each group entry is an AdGroup carrying its own object id, description and display name.
        /// </summary>
        [JsonProperty(PropertyName = "groups")]
        public System.Collections.Generic.IList<AdGroup> Groups { get; set; }

    }
}
