/*
 * Maps token details read from JSON: the holder's family and given names, granted scopes, an
 * object id, issue, not-before and expiry times, a policy string and an audience Guid. Every
 * property has a private setter, so after construction or deserialization outside code can only
 * read them.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public partial class TokenInfo
    {
        /// <summary>
        /// Initializes a new instance of the TokenInfo class.
        /// </summary>
        public TokenInfo() { }

        /// <summary>
        /// Initializes a new instance of the TokenInfo class.
        /// </summary>
        public TokenInfo(string familyName = default(string), string givenName = default(string), IList<string> scopes = default(IList<string>), Guid? oid = default(Guid?), DateTime? expirationTimeUtc = default(DateTime?), DateTime? issuedAtUtc = default(DateTime?), DateTime? notBeforeTimeUtc = default(DateTime?), string policy = default(string), Guid? audience = default(Guid?))
        {
            FamilyName = familyName;
            GivenName = givenName;
            // The scopes list is kept by reference, so its contents can still change through that
            // IList even though the property itself cannot be reassigned.
            Scopes = scopes;
            Oid = oid;
            ExpirationTimeUtc = expirationTimeUtc;
            IssuedAtUtc = issuedAtUtc;
            NotBeforeTimeUtc = notBeforeTimeUtc;
            Policy = policy;
            Audience = audience;
        }

        [JsonProperty(PropertyName = "familyName")]
        public string FamilyName { get; private set; }

        [JsonProperty(PropertyName = "givenName")]
        public string GivenName { get; private set; }

        [JsonProperty(PropertyName = "scopes")]
        public IList<string> Scopes { get; private set; }

        [JsonProperty(PropertyName = "oid")]
        public Guid? Oid { get; private set; }

        /// <summary>
        /// These DateTime? values are stored as given; the class performs no comparison with the
        /// current time and no time-zone conversion despite the Utc suffix.
        /// </summary>
        [JsonProperty(PropertyName = "expirationTimeUtc")]
        public DateTime? ExpirationTimeUtc { get; private set; }

        [JsonProperty(PropertyName = "issuedAtUtc")]
        public DateTime? IssuedAtUtc { get; private set; }

        [JsonProperty(PropertyName = "notBeforeTimeUtc")]
        public DateTime? NotBeforeTimeUtc { get; private set; }

        [JsonProperty(PropertyName = "policy")]
        public string Policy { get; private set; }

        [JsonProperty(PropertyName = "audience")]
        public Guid? Audience { get; private set; }
    }
}
