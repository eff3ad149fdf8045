/*
 * Persists the current reward day and the last reward time through the ILoadSave assigned to
 * LoadSave, which must be set before any load or save call. Dates are written and parsed with the
 * en-GB culture so saving and loading agree on day and month order. It also supplies the local
 * clock as the reward time and a connectivity probe that fetches the first 80 characters of a web
 * page and looks for a marker in them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.Service;
using WelbeVel.Utility;

namespace WelbeVel.GamerServices.DailyReward.Service
{
	[Serializable]
	public class DailyRewardService : IDailyRewardService
	{
		ILoadSave loadSave;
		public ILoadSave LoadSave { get { return loadSave; } set { loadSave = value; } }

		const string REWARDED_DAY_PREFIX = "REWARDED_DAY_PREFIX";
		const string LAST_REWARDED_TIME_PREFIX = "LAST_REWARDED_TIME_PREFIX";

		public int LoadCurrentDay()
		{
			return loadSave.GetInt(REWARDED_DAY_PREFIX, 0);

		}
		public DateTime LoadLastRewardedDay()
		{
			var culture = CultureInfo.CreateSpecificCulture("en-GB");
			// With nothing stored, the default text is DateTime.MinValue converted with the
			// current culture, then parsed as en-GB.
			return DateTime.Parse(loadSave.GetString(LAST_REWARDED_TIME_PREFIX, DateTime.MinValue.ToString()), culture);
		}
		public void SaveCurrentDay(int day)
		{
			loadSave.SetInt(REWARDED_DAY_PREFIX, day);
		}
		public void SaveLastRewardedDay(DateTime time)
		{
			var culture = CultureInfo.CreateSpecificCulture("en-GB");
			loadSave.SetString(LAST_REWARDED_TIME_PREFIX, time.ToString(culture));
		}
		/*Get date from user's local time.*/
		public DateTime GetSecureTime()
		{
			// Uses the device's local clock, so changing the device time changes the result.
			return System.DateTime.Now;
		}

		/// <summary>
		/// True only when the page start was read and contains the marker; any request failure
		/// gives an empty string and thus false.
		/// </summary>
		public bool CheckInternetConnectivity()
		{
			string htmlText = GetHtmlFromUrl("http://google.com");
			if (htmlText == string.Empty)
			{
				return false;
			}
			else if (!htmlText.Contains("schema.org/WebPage"))
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/*Used by CheckInternetConnectivity. Reads the start of the page at the given address.*/
		private string GetHtmlFromUrl(string resource)
		{
			string htmlCode = string.Empty;
			var req = (HttpWebRequest)HttpWebRequest.Create(resource);
			// 4500 ms limits both the wait for a response and each read from the stream.
			req.Timeout = 4500;
			req.ReadWriteTimeout = 4500;
			try
			{
				using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
				{
					// Status codes 200 to 298 count as success; any other leaves htmlCode empty,
					// so the check fails.
					bool isSuccess = (int)response.StatusCode < 299 && (int)response.StatusCode >= 200;
					if (isSuccess)
					{
						using (StreamReader reader = new StreamReader(response.GetResponseStream()))
						{
							//We are limiting the array to 80 so we don't have
							//to read the entire html document.

							char[] cs = new char[80];
							// Read may fill fewer than 80 slots; the rest stay '\0' and are still
							// appended, so a successful read always gives 80 characters.
							reader.Read(cs, 0, cs.Length);
							foreach (char ch in cs)
							{
								htmlCode += ch;
							}
						}
					}
				}
			}
			catch
			{
				// Any exception, including timeouts and error statuses thrown by GetResponse, is
				// turned into an empty string.
				return string.Empty;
			}
			return htmlCode;
		}
	}

}
