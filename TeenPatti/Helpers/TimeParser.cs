/*
 * Turns numeric timestamps into DateTime values and formats a past time as a short "last seen"
 * string relative to DateTime.Now. The string overload parses its input and defers to the long
 * overload, which treats the number as whole seconds since DateTime's zero tick. GetTimeInFormat
 * chooses among four forms. On the same day it gives seconds, minutes or hours ago. Fewer than
 * seven days back in the same year it gives the weekday and time, and older times in that year get
 * the day and month name. A different year gets the short date. getCurrentTime and
 * getTimeDifference work in milliseconds on the same tick base.
 */
using System;
using UnityEngine;

namespace TeenPatti.Helpers
{
	public static class TimeParser
	{
		public static DateTime GetLastTimeFromSeconds(string seconds)
		{
			long sec = 0;
			// Null, empty or non-numeric input returns DateTime.MinValue instead of throwing.
			if(!string.IsNullOrEmpty(seconds) && long.TryParse(seconds,out sec)){}
			else
			{
				return DateTime.MinValue;
			}
			
			return GetLastTimeFromSeconds(sec);
		}

		/// <summary>
		/// JS Ticks: A single tick represents one millisecond.
		/// Since .NET ticks are 100 nanoseconds - more precisely 1 tick equals 100 nanoseconds - you have to multiply by 10000 to convert .NET ticks to JS ticks.
		/// http://www.epochconverter.com/
		/// </summary>
		/// <param name="seconds"></param>
		/// <returns></returns>

		public static DateTime GetLastTimeFromSeconds(long seconds)
		{
			// 1000 × 10000 = 10,000,000 ticks per second, so an input of 60 gives one minute past
			// DateTime.MinValue. Inputs above about 3.2e11 seconds exceed DateTime.MaxValue, and
			// negative inputs fall below MinValue; the constructor throws
			// ArgumentOutOfRangeException in both cases.
			return new DateTime(seconds*1000*10000);
		}
		public static string GetTimeInFormat(DateTime lastTime)
		{
			DateTime CurTime = DateTime.Now;
			string strLastSeenTime = string.Empty;
			
			if(lastTime.Year != CurTime.Year)
			{
				//if previous year
				strLastSeenTime = lastTime.ToShortDateString();
				
			}else{
				
				if(lastTime.DayOfYear == CurTime.DayOfYear)
				{
					TimeSpan span = CurTime - lastTime;

					// TimeSpan.Hours is the hours component of the span, so a lastTime 2 h 40 min
					// earlier gives "2 hours ago". A lastTime later today makes every component
					// negative, which leads to "0 sec ago".
					if(span.Hours >= 1)
						strLastSeenTime = span.Hours.ToString()+" hours ago";
					else if (span.Minutes >= 1)
					{
						strLastSeenTime= span.Minutes.ToString() + " mins ago";
					}
					else if(CurTime >= lastTime)
						strLastSeenTime = span.Seconds.ToString()+" sec ago";
					else
						strLastSeenTime = "0 sec ago";
				}else
					
					if((CurTime.DayOfYear- lastTime.DayOfYear)<7)
				{
					//show day of week
					strLastSeenTime = lastTime.DayOfWeek.ToString().Substring(0,3) +" "+lastTime.ToShortTimeString();
				}else{
					//show day and month
					
					int month = lastTime.Month;
					
					// Reached only when lastTime is seven or more days earlier in the same year.
					// For example, now on day 40 and lastTime on day 30 gives "30 Jan " plus the
					// short time, while a gap of 3 days takes the weekday branch instead.
					switch (month)
					{
					case 1:
						strLastSeenTime = lastTime.Day.ToString()+" Jan "+lastTime.ToShortTimeString();
						break;
					case 2:
						strLastSeenTime = lastTime.Day.ToString()+" Feb "+lastTime.ToShortTimeString();
						break;
					case 3:
						strLastSeenTime = lastTime.Day.ToString()+" Mar "+lastTime.ToShortTimeString();
						break;
					case 4:
						strLastSeenTime = lastTime.Day.ToString()+" Apr "+lastTime.ToShortTimeString();
						break;
					case 5:
						strLastSeenTime = lastTime.Day.ToString()+" May "+lastTime.ToShortTimeString();
						break;
					case 6:
						strLastSeenTime = lastTime.Day.ToString()+" Jun "+lastTime.ToShortTimeString();
						break;
					case 7:
						strLastSeenTime = lastTime.Day.ToString()+" Jul "+lastTime.ToShortTimeString();
						break;
					case 8:
						strLastSeenTime = lastTime.Day.ToString()+" Aug "+lastTime.ToShortTimeString();
						break;
					case 9:
						strLastSeenTime = lastTime.Day.ToString()+" Sep "+lastTime.ToShortTimeString();
						break;
					case 10:
						strLastSeenTime = lastTime.Day.ToString()+" Oct "+lastTime.ToShortTimeString();
						break;
					case 11:
						strLastSeenTime = lastTime.Day.ToString()+" Nov "+lastTime.ToShortTimeString();
						break;
					case 12:
						strLastSeenTime = lastTime.Day.ToString()+" Dec "+lastTime.ToShortTimeString();
						break;
					default:
						strLastSeenTime = lastTime.ToShortDateString();
						break;
					}
					
				}
			}
			
			
			return strLastSeenTime;


		}

		public static long getTimeDifference(long time)
		{
			long currentTime = getCurrentTime();
			// The result is positive when time lies in the future. time must be in milliseconds on
			// the same DateTime tick base as getCurrentTime, not Unix milliseconds.
			return time - currentTime;
		}

		public static long getCurrentTime()
		{
			return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
		}
	}
}
