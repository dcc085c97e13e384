/*
 * Requests a cricket-poker game setup from a server over XMPP and reports the outcome through two
 * events. The caller first calls GetCrickPokerGame, which builds an IQ "get" with an empty query
 * and a fresh id and holds it in stanza_; ProcessStart later sends it and moves the task to the
 * response state. HandleStanza takes only the reply that MatchResponseIqFromArbitrary pairs with
 * id_, queues it so ProcessResponse can finish the task, and parses it at once. An error reply
 * fires the error event with a text and an out-of-chips flag, a result reply fills a
 * CricketInfoStruct and fires the success event, and a 30-second timeout fires the error event
 * with a fixed message.
 */
using System;
using System.Text;
using UnityEngine;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Structs;
using libjingleCSharp.Interfaces.XMLLite;

namespace TeenPatti.Tasks
{
	public class CrickPokerPlayTask : XmppTask
	{
		/// <summary>
		/// Every element name below is built in this namespace, so reply children in any other
		/// namespace are not found by FirstNamed.
		/// </summary>
		protected static readonly string			NS_MELVIZO_CRICKET_PLAY_GAME_ 					= "game:iq:cricpokerplay";

		protected static readonly QName	QN_MELVIZO_CRICKET_PLAY_GAME_QUERY            =  
			new QName(true, NS_MELVIZO_CRICKET_PLAY_GAME_, "query");
		protected static readonly QName	QN_MELVIZO_CRICKET_PLAY_GAME_ERROR            =  
			new QName(true, NS_MELVIZO_CRICKET_PLAY_GAME_, "error");
		protected static readonly QName	QN_MELVIZO_CRICKET_PLAY_GAME_ERROR_BUY            =  
			new QName(true, NS_MELVIZO_CRICKET_PLAY_GAME_, "buy_chips");
		protected static readonly QName	QN_MELVIZO_CRICKET_PLAY_GAME_CARD_INDEX            =  
			new QName(true, NS_MELVIZO_CRICKET_PLAY_GAME_, "card_str");
		protected static readonly QName	QN_MELVIZO_CRICKET_PLAY_GAME_PAYTABLE_ID            =  
			new QName(true, NS_MELVIZO_CRICKET_PLAY_GAME_, "id");
		protected static readonly QName	QN_MELVIZO_CRICKET_PLAY_GAME_DIFFICULTY_RUN            =  
			new QName(true, NS_MELVIZO_CRICKET_PLAY_GAME_, "run");
		protected static readonly QName	QN_MELVIZO_CRICKET_PLAY_GAME_DIFFICULTY_RUN_NUMBER            =  
			new QName(true, NS_MELVIZO_CRICKET_PLAY_GAME_, "runnumber");
		protected static readonly QName	QN_MELVIZO_CRICKET_PLAY_GAME_DIFFICULTY_LEVEL            =  
			new QName(true, NS_MELVIZO_CRICKET_PLAY_GAME_, "level");
		protected static readonly QName	QN_MELVIZO_CRICKET_PLAY_GAME_DIFFICULTY            =  
			new QName(true, NS_MELVIZO_CRICKET_PLAY_GAME_, "difficulty");

		/// <summary>
		/// Static, so all instances share one counter and successive requests get different ids,
		/// e.g. GetCrickPokerGamePlay0, then GetCrickPokerGamePlay1.
		/// </summary>
		protected static int next_id = 0;
		/// <summary>
		/// Id of the pending request, set by GetCrickPokerGame; HandleStanza uses it to pick out
		/// the matching reply.
		/// </summary>
		string id_;
		/// <summary>
		/// Request built by GetCrickPokerGame and sent by ProcessStart, so GetCrickPokerGame has to
		/// be called before the task starts.
		/// </summary>
		XmlElement stanza_;

		public CrickPokerPlayTask(Task parent) : base(parent,HandlerLevel.HL_SINGLE)
		{
			// After 30 seconds without a reply, OnTimeout reports an error to subscribers.
			set_timeout_seconds(30);
		}

		public event EventHandler<GenericEventArgs1<CricketInfoStruct>>  OnGetCrickPokerPlaySuccess;
		public event EventHandler<GenericEventArgs2<string,bool>>  OnGetCrickPokerGamePlayError;

		public override void Destructor ()
		{
			base.Destructor ();

			// Clearing the subscriber lists stops handlers from being invoked after teardown and
			// stops this task from keeping them reachable.
			OnGetCrickPokerPlaySuccess = null;
			OnGetCrickPokerGamePlayError = null;
		}

		protected override Task.TaskState OnTimeout ()
		{
			// Timeouts are reported with isOutOfChips false, before the base class decides the
			// next state.
			FireGetCrickPokerPlayError ("Task timeout, try after some time.", false);

			return base.OnTimeout ();
		}

		public XmppReturnStatus GetCrickPokerGame(Jid server)
		{
			Debug.LogError (" GetCrickPokerGamePlay "+server+(GetState () != Task.TaskState.STATE_INIT));
			// Builds the request only; once the task has left the init state it returns BADSTATE
			// and changes nothing.
			if (GetState() != TaskState.STATE_INIT)
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;
			id_ = NextId();

			XmlElement iq = MakeIq("get", server, id_);

			XmlElement query = new XmlElement(QN_MELVIZO_CRICKET_PLAY_GAME_QUERY, true);

			iq.AddElement(query);

			stanza_ = iq;
			return XmppReturnStatus.XMPP_RETURN_OK;
		}

		public string  NextId()
		{
			StringBuilder id = new StringBuilder("GetCrickPokerGamePlay");
			// Post-increment, so the first id ends in 0 and the counter moves on for the next
			// task.
			id.Append (next_id++);
			return id.ToString();
		}


		protected override TaskState ProcessStart()
		{

			XmppReturnStatus ret = SendStanza(stanza_);
			// A failed send ends the task in STATE_ERROR; otherwise it waits in STATE_RESPONSE for
			// the reply.
			if (ret != XmppReturnStatus.XMPP_RETURN_OK)
				return TaskState.STATE_ERROR;
			return TaskState.STATE_RESPONSE;
		}

		//This function is called for processing the server response
		protected override TaskState ProcessResponse()
		{
			// The reply was already parsed in HandleStanza; here it only signals arrival, and the
			// task blocks until one is queued.
			XmlElement stanza = NextStanza();
			if (stanza == null)
				return TaskState.STATE_BLOCKED;

			return TaskState.STATE_DONE;
		}

		public override bool HandleStanza(XmlElement stanza)
		{
			Jid pfrom = XmppConstants.JID_EMPTY;

			if (!( (MatchResponseIqFromArbitrary(stanza, pfrom,id_)) ))
				return false;

			// Queued first so ProcessResponse can complete the task; parsing then raises the
			// events synchronously inside HandleStanza.
			QueueStanza(stanza);
			ParseResponse (stanza);			
			return true;
		}

		//This function is called to parse the server response after the response is first handled by the HandleStanza Function
		protected void ParseResponse (XmlElement stanza)
		{

			Jid jid_from = new Jid (stanza.Attr (XmppConstants.QN_FROM));

			CricketInfoStruct cricketInfo = new CricketInfoStruct ();

			// Any type other than result is treated as an error reply.
			if (!(stanza.Attr (XmppConstants.QN_TYPE).Equals (XmppConstants.STR_RESULT))) {
				string errorText_;
				bool isOutOfChips_ = false;
				XmlElement child = stanza.FirstNamed (QN_MELVIZO_CRICKET_PLAY_GAME_ERROR);
				if (child != null) {
					errorText_ = child.BodyText ();
				} else {
					// Default text used when the reply carries no error element.
					errorText_ = "Error occured while retrieving cricket info";
				}
				XmlElement query = stanza.FirstNamed (QN_MELVIZO_CRICKET_PLAY_GAME_QUERY);
				if (query != null) {
					// Only the presence of a buy_chips element inside the query matters; its
					// content is not read.
					XmlElement buyChips = query.FirstNamed(QN_MELVIZO_CRICKET_PLAY_GAME_ERROR_BUY);
					Debug.LogError (" QN_MELVIZO_CRICKET_PLAY_GAME_ERROR_BUY "+(buyChips !=null));
					if (buyChips != null) {
						isOutOfChips_ = true;
					}
				}
				FireGetCrickPokerPlayError (errorText_, isOutOfChips_);
			}			
			else
			{
				// If the result has no query, the success event still fires with a
				// default-constructed CricketInfoStruct.
				XmlElement query = stanza.FirstNamed(QN_MELVIZO_CRICKET_PLAY_GAME_QUERY);
				if(query != null)
				{
					string cardsString = string.Empty;
					float oneRun = 0f;
					float twoRun = 0f;
					float threeRun = 0f;
					float goodShot = 0f;
					float perfectShot = 0f;

					XmlElement cardsValue = query.FirstNamed(QN_MELVIZO_CRICKET_PLAY_GAME_CARD_INDEX);
					if(cardsValue != null)
					{
						cardsString = cardsValue.BodyText();
					}
					// Called even when card_str is absent, in which case it receives an empty
					// string.
					cricketInfo.parseCardIndex(cardsString);

					XmlElement difficulty = query.FirstNamed (QN_MELVIZO_CRICKET_PLAY_GAME_DIFFICULTY);
					Debug.LogError (" Diff_E "+(difficulty !=null));
					if (difficulty != null) {
						XmlElement runXml = difficulty.FirstNamed (QN_MELVIZO_CRICKET_PLAY_GAME_DIFFICULTY_RUN);
						Debug.LogError (" Run_E "+(runXml != null));
						// Walks every sibling run element; a run counts only when it has both
						// runnumber and level children.
						while (runXml != null) {
							XmlElement runNumber = runXml.FirstNamed (QN_MELVIZO_CRICKET_PLAY_GAME_DIFFICULTY_RUN_NUMBER);
							Debug.LogError (" RunNumber_E "+(runNumber !=null));
							if (runNumber != null) {
								XmlElement levelNumber = runXml.FirstNamed (QN_MELVIZO_CRICKET_PLAY_GAME_DIFFICULTY_LEVEL);
								Debug.LogError (" levelNumber_E "+(levelNumber !=null));
								if (levelNumber != null) {
									float difficultyLevel = 0f;
									// A level that fails to parse leaves 0; a runnumber that fails
									// to parse becomes 0, which matches no case and is ignored.
									float.TryParse (levelNumber.BodyText (), out difficultyLevel);

									int run = 0;
									int.TryParse (runNumber.BodyText (), out run);
									Debug.LogError (" run "+run + " level " + difficultyLevel);
									// Run values 1, 2, 3, 4 and 6 map to the five fields, e.g.
									// runnumber 4 with level 0.75 sets goodShot to 0.75; other
									// values are ignored and a later duplicate run overwrites an
									// earlier one.
									switch (run) {
									case 1:
										oneRun = difficultyLevel;
											break;
									case 2:
										twoRun = difficultyLevel;
											break;
									case 3:
										threeRun = difficultyLevel;
											break;
									case 4:
										goodShot = difficultyLevel;
											break;
									case 6:
										perfectShot = difficultyLevel;
											break;
									}
								}
							}
							runXml = runXml.NextNamed (QN_MELVIZO_CRICKET_PLAY_GAME_DIFFICULTY_RUN);
						}
						// Assigned only when a difficulty element exists; runs that never appeared
						// are written as 0.
						cricketInfo.oneRun = oneRun;
						cricketInfo.twoRun = twoRun;
						cricketInfo.threeRun = threeRun;
						cricketInfo.goodShot = goodShot;
						cricketInfo.perfectShot = perfectShot;
					}
				}
				FireGetCrickPokerPlaySuccess(cricketInfo);
			}

		}

		// Fire the OnGetCrickPokerPlaySuccess event to the calling UI class
		protected virtual void FireGetCrickPokerPlaySuccess(CricketInfoStruct crickInfo)
		{
			// Copying the delegate to a local means a handler removed between the null check and
			// the call cannot cause a null invocation.
			EventHandler<GenericEventArgs1<CricketInfoStruct>> onGetCrickPokerPlay = OnGetCrickPokerPlaySuccess;
			if (onGetCrickPokerPlay != null)
			{
				onGetCrickPokerPlay(this, new GenericEventArgs1<CricketInfoStruct>(crickInfo));
			}
		}
		protected virtual void FireGetCrickPokerPlayError(string error, bool isOutOfChips_)
		{
			EventHandler<GenericEventArgs2<string,bool>> onGetCrickPokerPlayError = OnGetCrickPokerGamePlayError;
			if (onGetCrickPokerPlayError != null)
			{
				onGetCrickPokerPlayError(this, new GenericEventArgs2<string,bool>(error,isOutOfChips_));
			}
		}
	}
}
