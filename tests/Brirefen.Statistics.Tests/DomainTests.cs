/*
 * Checks the generated REST clients against a real loopback HTTP server: each test queues a single
 * canned answer on the private Server, calls one client method, then awaits that answer's task.
 * The task yields the method, the unescaped path with query and the Authorization header, so one
 * string compares the whole request. Each AnswerOnceAsync must be started before the client call,
 * because it waits for exactly one request and then returns. The response body drives
 * deserialization, error mapping or the compressed download.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Utils;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.Extensions;
using Brirefen.Statistics.Domain.Factories;
using Brirefen.Statistics.Domain.ServicesApi;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Brirefen.Statistics.Helpers;
using Microsoft.Rest;
using Newtonsoft.Json;
using Xunit;

namespace Brirefen.Statistics.Tests
{
    public class DomainTests
    {
        /// <summary>
        /// Kind is Utc, so the query parameter is written with a trailing Z, as the expected
        /// request strings show.
        /// </summary>
        private static readonly DateTime UpdatedAfter = new DateTime(2021, 3, 4, 5, 6, 7, DateTimeKind.Utc);

        [Fact]
        public async Task StatisticsClientSendsQueryAndBearerToRouteAndReadsModel()
        {
            using var server = new Server();
            var served = server.AnswerOnceAsync(200, "[{\"identification\":\"S-1\",\"lastUpdateUtc\":\"2021-03-05T00:00:00Z\"}]");
            // The base ends in "/", so the relative "statistics" resolves to a /statistics prefix,
            // which must be kept in front of the API route.
            var client = new StatisticsApiClientFactory().CreateClient(new Uri(server.BaseUri, "statistics"));

            var headers = await client.GetRedStatisticHeadersAsync(UpdatedAfter, "red 2", new CustomHeadersDictionary().AddBearerToken("token-1"));

            // The server unescapes the raw URL, so the space in "red 2" shows as typed.
            Assert.Equal("GET /statistics/api/v1/red/headers?updatedAfter=2021-03-04T05:06:07Z&statisticsEditionId=red 2 | Bearer token-1", await served);
            Assert.Equal("S-1", headers.Single().Identification);
            // DateTime equality compares ticks only, so this Unspecified-kind value matches the
            // parsed UTC time.
            Assert.Equal(new DateTime(2021, 3, 5), headers.Single().LastUpdateUtc);
        }

        [Fact]
        public async Task ServicesClientSendsQueryAndBearerToRouteAndReadsModel()
        {
            using var server = new Server();
            var served = server.AnswerOnceAsync(200, "[{\"applicationId\":\"app\",\"key\":\"Faq\",\"version\":\"1.2\",\"size\":12}]");
            var client = new ServicesApiClientFactory().CreateClient(server.BaseUri);

            using var response = await client.GetDocumentsWithHttpMessagesAsync("app", "de", UpdatedAfter, new CustomHeadersDictionary().AddBearerToken("token-2"));

            Assert.Equal("GET /api/v1/documents/app?language=de&updatedAfter=2021-03-04T05:06:07Z | Bearer token-2", await served);
            var document = response.Body.Single();
            Assert.Equal(("Faq", "1.2", 12), (document.Key, document.Version, document.Size));

            // Each answer serves one request, so the second call needs a fresh one; the body is a
            // JSON string holding the time.
            served = server.AnswerOnceAsync(200, "\"2021-03-04T05:06:07Z\"");
            Assert.Equal(UpdatedAfter, await client.GetServerUtcTimeAsync());
        }

        [Fact]
        public void FilterValueComesBackAsItWasSerialized()
        {
            // The embedded quotes check that escaping survives the serialize and deserialize round
            // trip.
            var filter = new Filter<string> { Type = EDomainFilterType.YarnMaterial, Value = "Cotton \"combed\"" }.Serialize();
            Assert.Equal("Cotton \"combed\"", filter.Deserialize<string>().Value);
        }

        [Fact]
        public async Task FailingStatusRaisesHttpOperationException()
        {
            using var server = new Server();
            var served = server.AnswerOnceAsync(401, "no token");
            // No bearer is added, so the header is missing and the expected string ends in "| ".
            var client = new StatisticsApiClientFactory().CreateClient(server.BaseUri);

            var exception = await Assert.ThrowsAsync<HttpOperationException>(() => client.GetMaterialStateGroupingsAsync(new CustomHeadersDictionary()));

            Assert.Equal("GET /api/v1/configuration/materialstategroupings | ", await served);
            // A non-success status surfaces as the exception, with status and body kept on its
            // Response.
            Assert.Equal(HttpStatusCode.Unauthorized, exception.Response.StatusCode);
            Assert.Equal("no token", exception.Response.Content);
        }

        [Fact]
        public async Task CompressedStatisticsComeBackAsTheServersZip()
        {
            // The non-ASCII "ü" checks that text survives zipping and extraction.
            var statistics = new List<Statistic> { new Statistic { StatisticHeader = new StatisticHeader { Identification = "S-ü" }, IsProvisional = true } };
            // leaveOpen is true so the memory stream stays usable after the archive is disposed;
            // disposing it writes the zip's directory, which ToArray needs.
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (var entry = new StreamWriter(archive.CreateEntry("statistics-0.json").Open()))
            {
                entry.Write(JsonConvert.SerializeObject(statistics));
            }

            using var server = new Server();
            // The zip is sent as a base64 string inside JSON.
            var served = server.AnswerOnceAsync(200, JsonConvert.SerializeObject(Convert.ToBase64String(zip.ToArray())));
            var client = new StatisticsApiClientFactory().CreateClient(server.BaseUri);

            var stream = await client.GetRedStatisticsCompressedAsync("red", DateTime.MinValue, 500, new CustomHeadersDictionary().AddBearerToken("t"));

            Assert.Equal("GET /api/v1/red/compressed?statisticsEditionId=red&updatedAfter=0001-01-01T00:00:00Z&statisticsPerFile=500 | Bearer t", await served);
            // The returned stream must be a MemoryStream holding exactly the bytes the server
            // zipped.
            Assert.Equal(zip.ToArray(), ((MemoryStream)stream).ToArray());
            // Each extracted pair carries the entry name as Key and its text as Value.
            var file = StreamHelper.ExtractPackedData(stream).Single();
            var extracted = JsonHelper.Deserialize<Statistic>(file.Value).Single();
            Assert.Equal(("statistics-0.json", "S-ü", true), (file.Key, extracted.StatisticHeader.Identification, extracted.IsProvisional));
        }

        /// <summary>A server on 127.0.0.1 that answers one request and tells what it was asked.</summary>
        private sealed class Server : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();

            public Server()
            {
                // Binding port 0 lets the OS pick a free port; the probe is stopped so
                // HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                this.BaseUri = new Uri($"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/");
                probe.Stop();
                // HttpListener prefixes must end in "/", which BaseUri does.
                this.listener.Prefixes.Add(this.BaseUri.AbsoluteUri);
                this.listener.Start();
            }

            public Uri BaseUri { get; }

            public async Task<string> AnswerOnceAsync(int status, string body)
            {
                // Waits for the next incoming request; the test's client call completes this.
                var context = await this.listener.GetContextAsync();
                // A missing Authorization header is null and interpolates as empty text.
                string asked = $"{context.Request.HttpMethod} {Uri.UnescapeDataString(context.Request.RawUrl)} | {context.Request.Headers["Authorization"]}";
                context.Response.StatusCode = status;
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                await context.Response.OutputStream.WriteAsync(bytes);
                // Closing sends the status and body and ends the response, letting the client's
                // await finish.
                context.Response.Close();
                return asked;
            }

            public void Dispose() => this.listener.Close();
        }
    }
}
