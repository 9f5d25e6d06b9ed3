/*
 * Declares a Parse client contract with settable keys and app id and version, plus three
 * asynchronous calls. The calls note the installation, set its attributes from a name-to-value map
 * and store a device push token.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;


namespace App.Platform.Api.Integrations.Parse
{
	public interface IParseClient
	{
		string ApplicationId { get; set; }

		string ClientKey { get; set; }

		string RestApiKey { get; set; }

		string AppId { get; set; }

		string AppVersion { get; set; }

		Task NoticeInstallationAsync();

		Task SetInstallationAttributesAsync (Dictionary<string, object> attributes);

		Task SetPushTokenAsync (string deviceToken);
	}
}
