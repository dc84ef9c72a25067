// Stand-in for the Muneris SDK's core (namespace Muneris): callbacks registry, exceptions, JsonObject,
// client state, device ids and the cargo, connectivity and GeoIP callback adapters. The service isn't
// here: the client is never ready, and no connectivity change or GeoIP location ever arrives. The cargo
// is the JSON object in the file MunerisCargo.json of the persistent data folder, if there is one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Muneris
{
	/// <summary>Marker of every Muneris callback.</summary>
	public interface ICallback
	{
	}

	public class CallbackContext
	{
	}

	public class MunerisException : Exception
	{
		public MunerisException(string msg) : base(msg)
		{
		}

		protected MunerisException(Bridge.ObjectId objectId) : base("Muneris native exception")
		{
		}
	}

	/// <summary>
	/// The registered callbacks. add adds one; set replaces those of the same class. The stand-in's
	/// commands answer through them.
	/// </summary>
	public static class Callbacks
	{
		private static readonly List<ICallback> registered = new List<ICallback>();

		/// <summary>A cargo callback hears the cargo on the next frame, as the client hands it on connecting.</summary>
		public static void add(ICallback callback)
		{
			registered.Add(callback);
			if (callback is IDetectEnvarsCargoChangeCallback)
			{
				PlayerLoop.Post(() =>
				{
					JsonObject cargo = JsonObject.ReadCargo();
					if (cargo != null) ((IDetectEnvarsCargoChangeCallback)callback).onDetectEnvarsCargoChange(cargo);
				});
			}
		}

		public static void set(ICallback callback)
		{
			registered.RemoveAll(c => c.GetType() == callback.GetType());
			registered.Add(callback);
		}

		/// <summary>Calls every registered callback of kind T.</summary>
		internal static void Each<T>(Action<T> call)
		{
			foreach (ICallback callback in registered.ToArray())
			{
				if (callback is T)
				{
					call((T)callback);
				}
			}
		}
	}

	/// <summary>A JSON object: keys to values; ToString gives its JSON text.</summary>
	public class JsonObject
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public bool ContainsKey(string key)
		{
			return values.ContainsKey(key);
		}

		public object this[string key]
		{
			get { return values[key]; }
			set { values[key] = value; }
		}

		public override string ToString()
		{
			return JsonSerializer.Serialize(values);
		}

		/// <summary>The cargo file's object, or null without the file.</summary>
		internal static JsonObject ReadCargo()
		{
			string path = Path.Combine(Application.persistentDataPath, "MunerisCargo.json");
			if (!File.Exists(path))
				return null;
			JsonObject cargo = new JsonObject();
			using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
			{
				foreach (JsonProperty property in document.RootElement.EnumerateObject())
					cargo[property.Name] = property.Value.Clone();
			}
			return cargo;
		}
	}

	public enum AgeRating
	{
		UnderAge,
		Adult
	}

	public static class MunerisClient
	{
		/// <summary>The service isn't here, so the client never becomes ready.</summary>
		public static bool isReady()
		{
			return false;
		}

		public static void setAgeRating(AgeRating ageRating)
		{
		}
	}

	public class InstallationId
	{
		private readonly string id = Guid.NewGuid().ToString();

		public string getId()
		{
			return id;
		}
	}

	public static class DeviceIdentifiers
	{
		private static readonly InstallationId installationId = new InstallationId();

		public static InstallationId getInstallationId()
		{
			return installationId;
		}
	}

	public class GeoIpLocation
	{
		private readonly string country;

		public GeoIpLocation(string country)
		{
			this.country = country;
		}

		public string getCountry()
		{
			return country;
		}
	}

	public interface IDetectEnvarsCargoChangeCallback : ICallback
	{
		void onDetectEnvarsCargoChange(JsonObject cargo);
	}

	public class IDetectEnvarsCargoChangeCallbackDelegates : IDetectEnvarsCargoChangeCallback
	{
		private readonly Action<JsonObject> d;

		public IDetectEnvarsCargoChangeCallbackDelegates(Action<JsonObject> d)
		{
			this.d = d;
		}

		public void onDetectEnvarsCargoChange(JsonObject cargo)
		{
			if (d != null) d(cargo);
		}
	}

	public interface IDetectNetworkConnectivityChangeCallback : ICallback
	{
		void onDetectNetworkConnectivityChange(bool online);
	}

	public class IDetectNetworkConnectivityChangeCallbackDelegates : IDetectNetworkConnectivityChangeCallback
	{
		private readonly Action<bool> d;

		public IDetectNetworkConnectivityChangeCallbackDelegates(Action<bool> d)
		{
			this.d = d;
		}

		public void onDetectNetworkConnectivityChange(bool online)
		{
			if (d != null) d(online);
		}
	}

	public interface IDetectGeoIpLocationChangeCallback : ICallback
	{
		void onDetectGeoIpLocationChange(GeoIpLocation location);
	}

	public class IDetectGeoIpLocationChangeCallbackDelegates : IDetectGeoIpLocationChangeCallback
	{
		private readonly Action<GeoIpLocation> d;

		public IDetectGeoIpLocationChangeCallbackDelegates(Action<GeoIpLocation> d)
		{
			this.d = d;
		}

		public void onDetectGeoIpLocationChange(GeoIpLocation location)
		{
			if (d != null) d(location);
		}
	}
}
