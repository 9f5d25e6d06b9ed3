/*
 * Sends JSON requests to a fixed base address and turns the JSON replies into response messages.
 * Each SendAsync overload calls ExecuteRequest, which serializes the request either into the body
 * or into a "json" query parameter. If the request object holds Attachment properties,
 * ExecuteRequest switches to a multipart/form-data body instead. Cookies are copied by hand
 * between the shared CookieContainer and the request and response headers, under a lock on the
 * instance. The overloads that return a message never throw: any exception is reported to Insights
 * and becomes a message with StatusCode.ServerError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using App.Platform.Api.Fields;
using App.Platform.Utils;
using ModernHttpClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using NodaTime.Serialization.JsonNet;
using XLabs.Ioc;

namespace App.Platform.Api.Network
{
	public class ModernJsonClient : IServiceClient
	{
		public CookieContainer CookieContainer { get; set; }
		protected HttpClient httpClient;
		protected Uri baseUri;

		protected JsonSerializerSettings settings = new JsonSerializerSettings();

		public ModernJsonClient(string baseUrl)
		{
			baseUri = new Uri(baseUrl);

			CookieContainer = new CookieContainer();

			// With UseCookies false the handler does not apply cookies itself, so ExecuteRequest
			// adds the Cookie header and stores Set-Cookie values in CookieContainer by hand.
			httpClient = new HttpClient(new NativeMessageHandler { UseCookies = false, CookieContainer = CookieContainer });

			settings.Converters.Add(new StringEnumConverter());
			settings.Converters.Add(new Attachment.Converter());

			// These settings are shared by every serialize and deserialize call, so enums travel
			// as names and Attachment and NodaTime values use their converters.
			settings.ConfigureForNodaTime(NodaTime.DateTimeZoneProviders.Tzdb);
		}


		public async Task<TResultMessage> SendAsync<TResultMessage>(string path, HttpMethod method) where TResultMessage:ResponseMessage, new()
        {
            TResultMessage message = null;
            try
            {
                // Passing IVoidMessage as the type argument tells ExecuteRequest to send no JSON
                // at all.
                var response = await ExecuteRequest<IVoidMessage>(path, method, null);

                var json = await response.Content.ReadAsStringAsync();

                // An empty body deserializes to null, so the next line throws and the catch below
                // turns the result into ServerError.
                message = JsonConvert.DeserializeObject<TResultMessage>(json, settings);
                message.HttpStatusCode = response.StatusCode;
                // Only 200 maps to OK: a 201 or 204 reply gives StatusCode.Error even when its
                // body parsed.
                message.StatusCode = message.HttpStatusCode == System.Net.HttpStatusCode.OK ? StatusCode.OK : StatusCode.Error;
            }
            catch (Exception e)
            {
                Xamarin.Insights.Track("Exception during sending the request", new Dictionary<string, string>{{ "path", path},{"exception",e.Message}});
                // Callers can tell ServerError (the call or parsing failed) apart from Error (a
                // reply other than 200). In the ServerError case HttpStatusCode is left at its
                // default.
                message = new TResultMessage{StatusCode = StatusCode.ServerError};
            }

            return message;
		}


		public async Task<TResultMessage> SendAsync<TRequestMessage, TResultMessage>(string path, HttpMethod method, TRequestMessage requestMessage) where TResultMessage:ResponseMessage, new()
        {
            TResultMessage message = null;
            try
            {
                // The type argument is inferred from requestMessage here, so the request is
                // serialized unless that static type is IVoidMessage.
                var response = await ExecuteRequest(path, method, requestMessage);

                var json = await response.Content.ReadAsStringAsync();

                message = JsonConvert.DeserializeObject<TResultMessage>(json, settings);
                message.HttpStatusCode = response.StatusCode;
                message.StatusCode = message.HttpStatusCode == System.Net.HttpStatusCode.OK ? StatusCode.OK : StatusCode.Error;
            }
            catch (Exception e)
            {
                Xamarin.Insights.Track("Exception during sending the request", new Dictionary<string, string>{{ "path", path},{"exception",e.Message}});
                message = new TResultMessage{StatusCode = StatusCode.ServerError};
            }

            return message;
		}

		/// <summary>
		/// The reply body is read and thrown away, and exceptions are only logged.
		/// </summary>
		public async Task SendAsync(string path, HttpMethod method)
		{
			try
			{
				var response = await ExecuteRequest<IVoidMessage>(path, method, null);

				await response.Content.ReadAsStringAsync();
			}
			catch(Exception e)
			{
				Xamarin.Insights.Track("Exception during sending the request", new Dictionary<string, string>{{ "path", path},{"exception",e.Message}});
			}
		}

		protected async Task<HttpResponseMessage> ExecuteRequest<TRequestMessage>(string path, HttpMethod method, TRequestMessage requestMessage)
		{
		    HttpContent content = null;

			// The check uses the static type argument, not the runtime type of requestMessage.
			if(typeof(TRequestMessage) != typeof(IVoidMessage))
			{
				if(method != HttpMethod.Get)
				{
					content = new StringContent(JsonConvert.SerializeObject(requestMessage,settings), Encoding.UTF8, "application/json");
				}
				else
				{
					// For GET the whole request object becomes one URL-encoded "json" parameter
					// appended with "?", so path is expected to carry no query of its own.
					path += "?json=" + WebUtility.UrlEncode(JsonConvert.SerializeObject(requestMessage, settings));
				}
			}

		    var request = new HttpRequestMessage
		    {
		        RequestUri = new Uri(baseUri, path),
		        Content = content,
		        Method = method
            };

		    // Collect attachments = items of type Attachment
		    List<Attachment> attachments = CollectAttachmentsForUpload(requestMessage);
            // The file streams opened below are kept here so they can be disposed once the send
            // has finished.
            HashSet<System.IO.Stream> streams = new HashSet<System.IO.Stream>();
		    // The multipart body replaces any content set above; for a GET the JSON still stays in
		    // the query as well.
		    if(attachments.Count>0)
		    {
                // Including attachments. We need to send a multipart/form-data
                MultipartFormDataContent data = new MultipartFormDataContent();
                foreach(Attachment att in attachments)
                {
                    HttpContent attachmentContent = null;

                    // An attachment gets a part only if it has a file attached or is marked for
                    // removal.
                    if (!att.Remove && !att.HasFileAttached)
                        // skipping: no file and nothing to remove
                        continue;

                    if (att.Remove)
                    {
                        // A removal is sent as an empty part that carries the attachment's Uid as
                        // its form name.
                        attachmentContent = new StringContent(string.Empty);
                    }
                    else
                    {
                        var stream = Resolver.Resolve<IFileUtils>().ReadFileAsStream(att.Path);
                        streams.Add(stream);
                        attachmentContent = new StreamContent(stream);
                    }
                    MediaTypeHeaderValue mimeType = null;
                    // If the content type does not parse, mimeType stays null and the part goes
                    // out without a Content-Type header.
                    MediaTypeHeaderValue.TryParse(att.ContentType, out mimeType);
                    attachmentContent.Headers.ContentType = mimeType;
                    attachmentContent.Headers.ContentDisposition = ContentDispositionHeaderValue.Parse($"form-data; name=\"{att.Uid}\"; filename=\"{att.Path}\""); // even for a dummy file the filename needs to be set for the mfd-filter to recognize the request. 

                    data.Add(attachmentContent);
                }

                // also add json object to request
                var jsonContent = new StringContent(JsonConvert.SerializeObject(requestMessage, settings), Encoding.UTF8, "application/json");
                // The request object itself travels as the form field named "json" next to the
                // file parts.
                jsonContent.Headers.ContentDisposition = ContentDispositionHeaderValue.Parse($"form-data; name=\"json\"");
                data.Add(jsonContent);

                request.Content = data;
		    }

                // The lock keeps concurrent requests from reading the container while another
                // request is storing cookies.
                lock (this)
                {
			        request.Headers.TryAddWithoutValidation("Cookie", CookieContainer.GetCookieHeader(baseUri));
                }

			    var response = await httpClient.SendAsync(request);

                foreach (System.IO.Stream stream in streams)
                {
                    // Dispose of all steams.
                    // This is important due to https://bugzilla.xamarin.com/show_bug.cgi?id=31926
                    stream.Dispose();
                }

                lock (this)
                {
                    try
                    {
                        // load cookies
                        var newCookies = response.Headers.Where(kvp => kvp.Key.ToUpper() == "SET-COOKIE").SelectMany(kvp => kvp.Value).ToList();
                        // All Set-Cookie values are joined with commas into the single string
                        // SetCookies takes; with no such header the string is empty.
                        CookieContainer.SetCookies(baseUri, string.Join(",", newCookies ?? new List<string>()));
                    }
                    catch (Exception)
                    {
                        // Parsing the cookies failed; ignored
                    }
                }

			return response;
		}

        /// <summary>
        /// Collects the attachments, requent that recursivly walks down the instance.
        /// Should be faster than reflection walk for n unknown nodes 
        /// </summary>
        /// <returns>The attachments for upload.</returns>
        /// <param name="instance">Instance.</param>
        protected List<Attachment> CollectAttachmentsForUpload(Object instance)
        {
            // Always returns a list, never null; a null instance gives an empty list.
            List<Attachment> ret = new List<Attachment>();

            if (instance == null)
                return ret;
            
            // Only properties declared on the runtime type itself are inspected, not those
            // inherited from base types.
            foreach(PropertyInfo pi in instance.GetType().GetTypeInfo().DeclaredProperties)
            {
                // Only [DataMember] properties are followed, so an attachment inside a collection
                // whose own properties lack that attribute is not reached.
                if (pi.GetCustomAttribute<DataMemberAttribute>()!=null)
                {
                    Object value = pi.GetValue(instance);
                    // An Attachment is collected but not searched further; every other value is
                    // searched recursively.
                    if (value is Attachment)
                        ret.Add((Attachment)value);
                    else
                        ret.AddRange(CollectAttachmentsForUpload(value));
                }
            }
           
            return ret;
        }
	}
}
