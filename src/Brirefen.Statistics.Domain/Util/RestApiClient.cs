namespace Brirefen.Statistics.Domain.Util
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Brirefen.Statistics.Helpers;
    using Microsoft.Rest;
    using Microsoft.Rest.Serialization;
    using Newtonsoft.Json;

    /// <summary>
    /// Base of the API clients: sends one request of an operation and reads its answer the AutoRest way.
    /// </summary>
    /// <typeparam name="T">the client type</typeparam>
    public abstract class RestApiClient<T> : ServiceClient<T>
        where T : ServiceClient<T>
    {
        /// <summary>
        /// Shared by query values, JSON bodies and answers: dates are read and written as UTC, and
        /// null properties are left out of a JSON body.
        /// </summary>
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            DateTimeZoneHandling = DateTimeZoneHandling.Utc,
            NullValueHandling = NullValueHandling.Ignore
        };

        /// <summary>
        /// initializes a new client for the server at <paramref name="baseUri"/>
        /// </summary>
        /// <param name="baseUri">the server's base uri</param>
        protected RestApiClient(Uri baseUri)
        {
            // A null base uri fails here, not later when the first request uri is built.
            Guard.ArgumentNotNull(baseUri, nameof(baseUri));
            this.BaseUri = baseUri;
        }

        /// <summary>
        /// gets or sets the server's base uri
        /// </summary>
        public Uri BaseUri { get; set; }

        /// <summary>
        /// packs the non-null streams of <paramref name="parts"/> into a multipart form, one part per property
        /// </summary>
        protected static HttpContent Form(object parts)
        {
            var form = new MultipartFormDataContent();
            // Null-valued properties add no part. Every other value is cast to Stream, so a
            // property of any other type throws InvalidCastException.
            foreach (KeyValuePair<string, object> part in Values(parts).Where(p => p.Value != null))
            {
                // The property name is both the form field name and the file name.
                form.Add(new StreamContent((Stream)part.Value), part.Key, part.Key);
            }

            return form;
        }

        /// <summary>
        /// sends <paramref name="method"/> to <paramref name="route"/>: each property of <paramref name="parameters"/>
        /// fills its {placeholder} of the route or, when not null, joins the query; <paramref name="body"/> goes as JSON
        /// (or as is, when it is http content). A failing status throws <see cref="HttpOperationException"/>, an answer
        /// that is no <typeparamref name="TBody"/> <see cref="SerializationException"/>; a stream answer is handed on unread.
        /// </summary>
        protected async Task<HttpOperationResponse<TBody>> SendAsync<TBody>(string method, string route, object parameters,
            Dictionary<string, List<string>> customHeaders, CancellationToken cancellationToken, object body = null)
        {
            var query = new List<string>();
            foreach (KeyValuePair<string, object> parameter in Values(parameters).Where(p => p.Value != null))
            {
                // Strings are escaped as they are. Other values go through JSON with their
                // surrounding quotes trimmed, e.g. 3.5 gives "3.5" and true gives "true".
                string value = Uri.EscapeDataString(parameter.Value as string ?? JsonConvert.SerializeObject(parameter.Value, JsonSettings).Trim('"'));
                string placeholder = "{" + parameter.Key + "}";
                // A name that matches a placeholder fills every occurrence of it in the route and
                // is not also added to the query.
                if (route.Contains(placeholder))
                {
                    route = route.Replace(placeholder, value);
                }
                else
                {
                    query.Add(parameter.Key + "=" + value);
                }
            }

            string baseUrl = this.BaseUri.AbsoluteUri.TrimEnd('/') + "/";
            var request = new HttpRequestMessage(new HttpMethod(method), baseUrl + route + (query.Count > 0 ? "?" + string.Join("&", query) : string.Empty));
            // HttpContent, such as the result of Form, is sent unchanged; any other non-null body
            // becomes UTF-8 JSON; a null body sends no content.
            request.Content = body as HttpContent ?? (body == null ? null : new StringContent(JsonConvert.SerializeObject(body, JsonSettings), Encoding.UTF8, "application/json"));
            foreach (KeyValuePair<string, List<string>> header in customHeaders ?? new Dictionary<string, List<string>>())
            {
                // Headers are added without format checks. A header the request does not accept (a
                // content header) makes TryAdd return false and is dropped.
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            HttpResponseMessage response = await this.HttpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            var result = new HttpOperationResponse<TBody> { Request = request, Response = response };
            // On success a stream answer is returned unread and the result is not disposed, so the
            // caller owns and disposes it.
            if (typeof(TBody) == typeof(Stream) && response.IsSuccessStatusCode)
            {
                result.Body = (TBody)(object)await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                return result;
            }

            // The whole answer is read as text so that it can go into either exception.
            string content = response.Content == null ? string.Empty : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                // The wrappers keep the answer text, so the request and response can be disposed
                // before the throw.
                var exception = new HttpOperationException($"Operation returned an invalid status code '{response.StatusCode}'")
                {
                    Request = new HttpRequestMessageWrapper(request, null),
                    Response = new HttpResponseMessageWrapper(response, content)
                };
                result.Dispose();
                throw exception;
            }

            try
            {
                result.Body = SafeJsonConvert.DeserializeObject<TBody>(content, JsonSettings);
                return result;
            }
            catch (JsonException exception)
            {
                result.Dispose();
                throw new SerializationException("Unable to deserialize the response.", content, exception);
            }
        }

        private static IEnumerable<KeyValuePair<string, object>> Values(object values)
        {
            // Reads every public property by reflection, so an anonymous object fits. Null gives
            // no values.
            return values?.GetType().GetProperties().Select(p => new KeyValuePair<string, object>(p.Name, p.GetValue(values)))
                ?? Enumerable.Empty<KeyValuePair<string, object>>();
        }
    }
}
