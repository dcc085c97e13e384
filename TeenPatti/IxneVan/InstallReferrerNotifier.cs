/*
 * Keeps install-referrer state in PlayerPrefs: a referrer string and two notified flags. A setter
 * called from any thread only enqueues an event under a lock. Update, run by Unity on the main
 * thread, dequeues one event per frame and writes it through AddOrUpdateValue, while the getters
 * read PlayerPrefs directly. The static constructor makes sure a named host GameObject carrying
 * this component exists, and each instance registers itself as Instance when constructed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxneVan
{
	class LocalStorage:MonoBehaviour
	{
		private Queue<ProcessEvent> eventQueue_;
		
		private const string GAME_OBJECT_NAME = "melvizo_install_referrer_notifier_game_object";
		private const string USER_NOTIFIED_KEY = "com.melvizo.installnotifier.user_notified";
		private const string SERVER_NOTIFIED_KEY = "com.melvizo.installnotifier.server_notified";
		private const string INSTALL_REFFERS_KEY = "com.melvizo.installnotifier.referrers";

		private const bool USER_NOTIFIED_DEFAULT = false;
		private const bool SERVER_NOTIFIED_DEFAULT = false;
		private const string INSTALL_REFFERS_DEFAULT = "";
		
		enum Event_Type
		{
			STORE_REFERRER,
			SERVER_NOTIFIED,
			USER_NOTIFIED
		}
		
		public LocalStorage ()
		{
			// Holds whichever instance was constructed last. AddGameObject adds one only when no
			// object named GAME_OBJECT_NAME is found.
			LocalStorage.Instance = this;
			eventQueue_ = new Queue<ProcessEvent>();
		}

		internal static LocalStorage Instance{
			private set;
			get;
		}
		
		static LocalStorage ()
		{
			// Runs once, before the type is first used, so the host object is created by then.
			AddGameObject ();
		}
		
		public static void AddGameObject()
		{
			GameObject notifierObject = GameObject.Find(GAME_OBJECT_NAME);
			if(notifierObject == null)
			{
				notifierObject = new GameObject(GAME_OBJECT_NAME);
				notifierObject.AddComponent<LocalStorage>();
				notifierObject.name = GAME_OBJECT_NAME;	
			}
		}

		private bool AddOrUpdateValue(string Key, object value)
		{
			bool valueChanged = true;
			try{
				lock(this)
				{
					// Only int, float, string and bool values are written. A bool becomes 1 or 0
					// through Convert.ToInt32, and a value of any other type writes nothing.
					if(value is int)
						PlayerPrefs.SetInt(Key, (int)value);
					else if(value is float)
						PlayerPrefs.SetFloat(Key, (float)value);
					else if(value is string)
						PlayerPrefs.SetString(Key, (string)value);
					else if(value is bool)
						PlayerPrefs.SetInt(Key, Convert.ToInt32(value));
				}
			}
			catch(Exception){

			}
			return valueChanged;
		}

		private valueType GetValueOrDefault<valueType>(string Key, valueType defaultValue)
		{
			lock(this)
			{
				if(defaultValue is int)
				{
					// GetInt without a default returns 0 for a missing key, so only a stored -1
					// gives back defaultValue.
					object savedValue = PlayerPrefs.GetInt(Key);
					return ((int)savedValue == -1) ? defaultValue : (valueType)savedValue;
				}
				else if(defaultValue is float)
				{
					// For floats, -1 serves both as the missing-key default and as the sentinel
					// that selects defaultValue.
					object savedValue = PlayerPrefs.GetFloat(Key, -1);
					return ((float)savedValue == -1) ? defaultValue : (valueType)savedValue;
				}
				else if(defaultValue is string)
				{
					object savedValue = PlayerPrefs.GetString(Key, string.Empty);
					// A missing key or a stored empty string both yield defaultValue.
					return (string.IsNullOrEmpty((string)savedValue)) ? defaultValue : (valueType)savedValue;
				}
				else if(defaultValue is bool)
				{
					object savedValue;
					int intValue = PlayerPrefs.GetInt(Key);
					// A missing key reads as 0 and so gives false. A stored -1 gives defaultValue,
					// and any other nonzero int gives true.
					savedValue = (intValue == -1) ? (object)defaultValue : (object)(Convert.ToBoolean(intValue));
					return (valueType)savedValue;
				}
			}

			// Reached only when valueType is none of int, float, string or bool.
			return defaultValue;
		}

		void Update()
		{
			// The event is dequeued under the lock and handled outside it. When several events are
			// queued, each frame handles only one, so a getter can return the old value for a few
			// frames after a setter.
			ProcessEvent nextEvent = null;
			lock(eventQueue_)
			{
				if(eventQueue_.Count > 0)
				{
					nextEvent = eventQueue_.Dequeue();
				}
			}
			
			if(nextEvent == null)
			{
				return;
			}

			var eventType = nextEvent.Type;
			var eventValue = nextEvent.Value;
			switch(eventType)
			{
			case Event_Type.STORE_REFERRER:
				AddOrUpdateValue(INSTALL_REFFERS_KEY, eventValue);
				break;
				
			case Event_Type.USER_NOTIFIED:
				AddOrUpdateValue(USER_NOTIFIED_KEY, eventValue);
				break;
				
			case Event_Type.SERVER_NOTIFIED:
				AddOrUpdateValue(SERVER_NOTIFIED_KEY, eventValue);
				break;
			}
		}

		class ProcessEvent
		{

			internal ProcessEvent(Event_Type type, object value)
			{
				Type = type;
				Value = value;
			}

			internal Event_Type Type
			{
				private set;
				get;
			}
			
			internal object Value
			{
				private set;
				get;
			}
		}
		
		/// <summary>
		/// The value is not written here; Update writes it on a later frame.
		/// </summary>
		private void RunOnMainThread(Event_Type type, object value)
		{
			ProcessEvent processEvent = new ProcessEvent(type, value);
			lock(eventQueue_)
			{
				eventQueue_.Enqueue(processEvent);
			}
		}

		internal string StoredReferrer
		{
			set{
				RunOnMainThread(Event_Type.STORE_REFERRER, value);
			}
			get{
				return GetValueOrDefault<string>(INSTALL_REFFERS_KEY, string.Empty);
			}
		}

		internal bool IsServerNotified
		{
			set{
				RunOnMainThread(Event_Type.SERVER_NOTIFIED, value);
			}
			get{
				return GetValueOrDefault<bool>(SERVER_NOTIFIED_KEY, SERVER_NOTIFIED_DEFAULT);
			}
		}

		internal bool IsUserNotifiedOnServer
		{
			set{
				RunOnMainThread(Event_Type.USER_NOTIFIED, value);
			}
			get{
				return GetValueOrDefault<bool>(USER_NOTIFIED_KEY, USER_NOTIFIED_DEFAULT);
			}
		}
	}
}
