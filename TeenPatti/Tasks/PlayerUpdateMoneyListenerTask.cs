/*
 * Listens for server-pushed iq stanzas that carry a query in the teenpatti:iq:updatemoney
 * namespace and turns each set stanza into a fresh PlayerInfoData. That data covers balance,
 * level, tournament, variation-button and VIP settings, and goes out through
 * OnPlayerUpdateMoneyReceived. HandleStanza claims a matching stanza, queues it and parses it at
 * once, so subscribers hear of the update before any reply is sent. ProcessStart later drains the
 * queue, answering each queued stanza with an iq result. Each parse builds a new PlayerInfoData,
 * so no values carry over between updates.
 */
using System;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Structs;



namespace TeenPatti.Tasks {
	 public class PlayerUpdateMoneyListenerTask:XmppTask
	{
		/// <summary>
		/// Every child name below uses this namespace, so a child in any other namespace is not
		/// found by the FirstNamed lookups.
		/// </summary>
		protected static readonly string NS_MELVIZO_PLAYER_UPDATEMONEY			= "teenpatti:iq:updatemoney" ;
		protected static readonly QName QN_MELVIZO_PLAYER_UPDATEMONEY_QUERY =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "query");
		protected static readonly QName QN_MELVIZO_PLAYER_UPDATEMONEY_MONEY =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "money");
		protected static readonly QName QN_MELVIZO_PLAYER_UPDATEMONEY_DIAMOND =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "diamonds");
		protected static readonly QName QN_MELVIZO_PLAYER_UPDATEMONEY_MESSAGE =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "message");
		/// <summary>
		/// The same "level" name is used three ways: the player's level directly under query, each
		/// entry inside the two tournament level lists, and the number nested inside each entry.
		/// FirstNamed on an element looks only at that element's own children, which keeps these
		/// uses apart.
		/// </summary>
		protected static readonly QName QN_MELVIZO_PLAYER_LEVEL =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "level");
		protected static readonly QName QN_MELVIZO_PLAYER_MAX_LEVEL =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "maxlevel");
		protected static readonly QName QN_MELVIZO_PLAYER_ENABLE_TOURNAMENT =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "enabletournament");
		protected static readonly QName QN_MELVIZO_PLAYER_TOURNAMENT_INFO =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "tournamentinfo");
		protected static readonly QName QN_MELVIZO_PLAYER_TOURNAMENT_LEVELS =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "tournamentlevels");
		protected static readonly QName QN_MELVIZO_PLAYER_TOURNAMENT_RANK =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "tournamentrank");
		protected static readonly QName QN_MELVIZO_PLAYER_ENABLE_TOURNAMENT_6PATTI =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "enabletournament6patti");
		protected static readonly QName QN_MELVIZO_PLAYER_TOURNAMENT_INFO_6PATTI =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "tournament6pattiinfo");
		protected static readonly QName QN_MELVIZO_PLAYER_TOURNAMENT_LEVELS_6PATTI =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "tournament6pattilevels");
		protected static readonly QName QN_MELVIZO_PLAYER_TOURNAMENT_RANK_6PATTI =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "tournament6pattirank");
		protected static readonly QName QN_MELVIZO_PLAYER_TOURNAMENT_LINK_6PATTI =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "tpltournament6pattiinfolink");
		/// <summary>
		/// Children of one tournament level entry, read by both the regular and 6patti level loops.
		/// </summary>
		protected static readonly QName QN_MELVIZO_PLAYER_TOURNAMENT_LEVEL_BUYIN =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "buyin");
		protected static readonly QName QN_MELVIZO_PLAYER_TOURNAMENT_LEVEL_RAKE =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "rake");
		protected static readonly QName QN_MELVIZO_PLAYER_TOURNAMENT_LEVEL_WINAMT =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "winamount");
		protected static readonly QName QN_MELVIZO_PLAYER_TOURNAMENT_LEVEL_DISABLE =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "disable");
		
		/// <summary>
		/// Container whose show, enable and disablemsg children drive the variation button fields
		/// set in ParseResponse.
		/// </summary>
		protected static readonly QName QN_MELVIZO_PLAYER_UPDATEMONEY_VARIATION =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "variation");
		protected static readonly QName QN_MELVIZO_PLAYER_UPDATEMONEY_VARIATION_SHOW =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "show");
		protected static readonly QName QN_MELVIZO_PLAYER_UPDATEMONEY_VARIATION_ENABLE =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "enable");
		protected static readonly QName QN_MELVIZO_PLAYER_UPDATEMONEY_VARIATION_DISABLE_MSG =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "disablemsg");
		
		/// <summary>
		/// The current- and next-level containers below have numeric children read with TryParse,
		/// so bad text gives 0 instead of throwing as the tournament numbers do.
		/// </summary>
		protected static readonly QName QN_MELVIZO_PLAYER_UPDATEMONEY_CURRENT_LEVEL_INFO =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "clevelinfo");
		protected static readonly QName QN_MELVIZO_PLAYER_UPDATEMONEY_CURRENT_LEVEL_LEVEL =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "clevel");
		protected static readonly QName QN_MELVIZO_PLAYER_UPDATEMONEY_CURRENT_LEVEL_MONEY =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "cmoney");
		
		protected static readonly QName QN_MELVIZO_PLAYER_UPDATEMONEY_NEXT_LEVEL_INFO =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "nlevelinfo");
		protected static readonly QName QN_MELVIZO_PLAYER_UPDATEMONEY_NEXT_LEVEL_LEVEL =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "nlevel");
		protected static readonly QName QN_MELVIZO_PLAYER_UPDATEMONEY_NEXT_LEVEL_MONEY =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "nmoney");

		/// <summary>
		/// Only the presence of vipactive matters; its text is never read.
		/// </summary>
		protected static readonly QName QN_MELVIZO_PLAYER_VIP_TABLE_ENABLED =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "vipactive");
		protected static readonly QName QN_MELVIZO_PLAYER_ACTION_KEY =  new QName (true, NS_MELVIZO_PLAYER_UPDATEMONEY, "action_key");
		
		public PlayerUpdateMoneyListenerTask (Task parent):base (parent, HandlerLevel.HL_TYPE)
		{
			
		}
		
		/// <summary>
		/// Runs on stanzas HandleStanza has queued: each call takes one, acknowledges it and
		/// returns STATE_START so the next call takes the following one. Once the queue is empty it
		/// returns STATE_BLOCKED until more arrive.
		/// </summary>
		protected override TaskState ProcessStart ()
		{
			
			XmlElement currentStanza = NextStanza ();
			if (currentStanza == null) {
				return TaskState.STATE_BLOCKED;
			}
			
			SendResponseToServer (currentStanza);
			
			return TaskState.STATE_START;
		}
		
		/// <summary>
		/// The result is built from the incoming stanza, so it answers that particular request.
		/// </summary>
		protected void SendResponseToServer (XmlElement stanza)
		{
			XmlElement iq = MakeIqResult (stanza);
			
			SendStanza (iq);
			
		}
		
		/// <summary>
		/// Returning true claims the stanza; false leaves it for other handlers. Any iq holding the
		/// updatemoney query is claimed whatever its type, though ParseResponse only acts on type
		/// set.
		/// </summary>
		public override bool HandleStanza (XmlElement stanza)
		{
			
			if (stanza != null) {
				XmlElement query = stanza.FirstNamed (QN_MELVIZO_PLAYER_UPDATEMONEY_QUERY);
				if (!stanza.Name ().Equals (XmppConstants.QN_IQ) || query == null) {
					return false;
				}
				
				// Queued before parsing, so a stanza whose parse throws is already waiting for
				// ProcessStart to acknowledge.
				QueueStanza (stanza);
				
				ParseResponse (stanza);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Fires the event once, at the end, after reading every known child. Absent text elements
		/// leave their field as PlayerInfoData initialises it. Presence flags and the two ranks are
		/// always assigned.
		/// </summary>
		protected void ParseResponse (XmlElement stanza)
		{
			XmlElement query;
			XmlElement temp;
			
			// Stanzas of any other type fire no event but are still acknowledged, because
			// HandleStanza already queued them.
			if (stanza.Attr (XmppConstants.QN_TYPE).Equals (XmppConstants.STR_SET)) {
				
				query = stanza.FirstNamed (QN_MELVIZO_PLAYER_UPDATEMONEY_QUERY);
				
				if (query != null) {
					
					PlayerInfoData infoData = new PlayerInfoData ();


					//the below if is for enabling and disabling vip table listing
					temp = query.FirstNamed(QN_MELVIZO_PLAYER_VIP_TABLE_ENABLED);
					if(null == temp){
						infoData.IsVipFeatureEnabled = false;
					}else{
						infoData.IsVipFeatureEnabled = true;
					}
					
					// Money and diamonds stay raw strings; nothing here checks that they are
					// numeric.
					temp = query.FirstNamed (QN_MELVIZO_PLAYER_UPDATEMONEY_MONEY);
					if (temp != null) {
						infoData.money=temp.BodyText();
					}
					
					temp = query.FirstNamed (QN_MELVIZO_PLAYER_UPDATEMONEY_DIAMOND);
					if (temp != null) {
						infoData.diamonds=temp.BodyText();
					}
					
					temp = query.FirstNamed (QN_MELVIZO_PLAYER_UPDATEMONEY_MESSAGE);
					if (temp != null) {
						infoData.message=temp.BodyText();
					}
					temp = query.FirstNamed (QN_MELVIZO_PLAYER_LEVEL);
					if (temp != null) {
						infoData.level=temp.BodyText();
					}

					temp = query.FirstNamed (QN_MELVIZO_PLAYER_MAX_LEVEL);
					if (temp != null) {
						infoData.maxLevel=temp.BodyText();
					}
					
					// Presence alone enables the tournament: an element whose text is "false"
					// still yields true.
					temp = query.FirstNamed (QN_MELVIZO_PLAYER_ENABLE_TOURNAMENT);
					infoData.enableTournament = (temp != null);
					
					temp = query.FirstNamed (QN_MELVIZO_PLAYER_TOURNAMENT_INFO);
					if (temp != null) {
						infoData.tournamentInfo=temp.BodyText();
					}

					temp = query.FirstNamed (QN_MELVIZO_PLAYER_ENABLE_TOURNAMENT_6PATTI);
					infoData.enableTournament6patti = (temp != null);
					
					temp = query.FirstNamed (QN_MELVIZO_PLAYER_TOURNAMENT_INFO_6PATTI);
					if (temp != null) {
						infoData.tournamentInfo6patti=temp.BodyText();
					}
					
					temp = query.FirstNamed (QN_MELVIZO_PLAYER_ACTION_KEY);
					if(temp != null){
						infoData.actionkey = temp.BodyText();
					}

					XmlElement childTemp;
					temp = query.FirstNamed (QN_MELVIZO_PLAYER_TOURNAMENT_RANK);
					// A missing rank becomes 0 and "12" gives 12. Non-numeric text makes
					// Convert.ToInt32 throw FormatException, which this class does not catch, so
					// parsing stops and no event fires for that stanza.
					infoData.tournamentRank = temp == null ? 0: Convert.ToInt32(temp.BodyText());

					temp = query.FirstNamed (QN_MELVIZO_PLAYER_TOURNAMENT_LEVELS);
					// Expected shape: tournamentlevels holding repeated level entries, each with
					// its own level, buyin, rake, winamount and optional disable children.
					if (temp != null) {

						childTemp = temp.FirstNamed(QN_MELVIZO_PLAYER_LEVEL);
						if (childTemp != null) {
							// Walks sibling entries with NextNamed, appending them in document
							// order: three entries give a list of three, with the first at index
							// 0. A missing child keeps that field's TournamentLevel default.
							while (childTemp != null) {
								TournamentLevel level = new TournamentLevel ();
								XmlElement levelTemp = childTemp.FirstNamed (QN_MELVIZO_PLAYER_LEVEL);
								if(levelTemp != null){
									level.mLevel = Convert.ToInt32(levelTemp.BodyText());
								}

								XmlElement buyInTemp = childTemp.FirstNamed (QN_MELVIZO_PLAYER_TOURNAMENT_LEVEL_BUYIN);
								if(buyInTemp != null){
									level.mBuyIn = Convert.ToInt32(buyInTemp.BodyText());
								}

								XmlElement rakeTemp = childTemp.FirstNamed (QN_MELVIZO_PLAYER_TOURNAMENT_LEVEL_RAKE);
								if(rakeTemp != null){
									level.mRake = Convert.ToInt32(rakeTemp.BodyText());
								}
							
								XmlElement winAmtTemp = childTemp.FirstNamed (QN_MELVIZO_PLAYER_TOURNAMENT_LEVEL_WINAMT);
								if(winAmtTemp != null){
									level.mWinAmt = Convert.ToInt32(winAmtTemp.BodyText());
								}

								XmlElement lockedTemp = childTemp.FirstNamed (QN_MELVIZO_PLAYER_TOURNAMENT_LEVEL_DISABLE);
								// An entry counts as disabled whenever a disable element exists,
								// regardless of its text.
								level.disable = (lockedTemp != null);

								// Appends to the list already held by the new PlayerInfoData, so
								// that list must exist when PlayerInfoData is constructed.
								infoData.tournamentLevels.Add(level);

								childTemp = childTemp.NextNamed(QN_MELVIZO_PLAYER_LEVEL);

							}
						}
					}


					temp = query.FirstNamed (QN_MELVIZO_PLAYER_TOURNAMENT_RANK_6PATTI);
					// Same rule as the regular rank: absent gives 0, and non-numeric text throws.
					infoData.tournamentRank6patti = temp == null ? 0: Convert.ToInt32(temp.BodyText());
					
					temp = query.FirstNamed (QN_MELVIZO_PLAYER_TOURNAMENT_LINK_6PATTI);
					if (temp != null) {
						infoData.tournamentLink6patti = temp.BodyText();
					}

						

						
					// Parsed exactly like tournamentlevels, but into TournamentLevel6patti entries
					// and the tournamentLevels6patti list.
					temp = query.FirstNamed (QN_MELVIZO_PLAYER_TOURNAMENT_LEVELS_6PATTI);
					if (temp != null) {
						
						childTemp = temp.FirstNamed(QN_MELVIZO_PLAYER_LEVEL);
						if (childTemp != null) {

							while (childTemp != null) {
								TournamentLevel6patti level = new TournamentLevel6patti ();
								XmlElement levelTemp = childTemp.FirstNamed (QN_MELVIZO_PLAYER_LEVEL);
								if(levelTemp != null){
									level.mLevel = Convert.ToInt32(levelTemp.BodyText());
								}
								
								XmlElement buyInTemp = childTemp.FirstNamed (QN_MELVIZO_PLAYER_TOURNAMENT_LEVEL_BUYIN);
								if(buyInTemp != null){
									level.mBuyIn = Convert.ToInt32(buyInTemp.BodyText());
								}
								
								XmlElement rakeTemp = childTemp.FirstNamed (QN_MELVIZO_PLAYER_TOURNAMENT_LEVEL_RAKE);
								if(rakeTemp != null){
									level.mRake = Convert.ToInt32(rakeTemp.BodyText());
								}
								
								XmlElement winAmtTemp = childTemp.FirstNamed (QN_MELVIZO_PLAYER_TOURNAMENT_LEVEL_WINAMT);
								if(winAmtTemp != null){
									level.mWinAmt = Convert.ToInt32(winAmtTemp.BodyText());
								}
								
								XmlElement lockedTemp = childTemp.FirstNamed (QN_MELVIZO_PLAYER_TOURNAMENT_LEVEL_DISABLE);
								level.disable = (lockedTemp != null);
								
								infoData.tournamentLevels6patti.Add(level);
								
								childTemp = childTemp.NextNamed(QN_MELVIZO_PLAYER_LEVEL);
							}
						}

						
					}



					//the below if is for enabling and disabling variation button 
					temp = query.FirstNamed(QN_MELVIZO_PLAYER_UPDATEMONEY_VARIATION);
					if(null != temp){
						
						childTemp = temp.FirstNamed(QN_MELVIZO_PLAYER_UPDATEMONEY_VARIATION_SHOW);
						
						if(null != childTemp){
							// Case-insensitive match on the whole text: "True" and "TRUE" give
							// true, while " true" with a leading space or "yes" give false.
							infoData.ShowVariationButton = childTemp.BodyText().ToLower().Equals("true");

							// enable and disablemsg are read only when the button is shown.
							// Otherwise IsVariationEnabled and VariationDisabledMessage keep the
							// values the new PlayerInfoData starts with.
							if(infoData.ShowVariationButton){

								childTemp = temp.FirstNamed(QN_MELVIZO_PLAYER_UPDATEMONEY_VARIATION_ENABLE);
								
								if(null != childTemp){
									infoData.IsVariationEnabled = childTemp.BodyText().ToLower().Equals("true");
								}

								// If enable is absent, this test sees IsVariationEnabled as
								// initialised. Example: show "true", enable "false" and disablemsg
								// "Locked" give a shown but disabled button carrying that message.
								if(!infoData.IsVariationEnabled){

									childTemp = temp.FirstNamed(QN_MELVIZO_PLAYER_UPDATEMONEY_VARIATION_DISABLE_MSG);
									
									if(null != childTemp){
										infoData.VariationDisabledMessage = childTemp.BodyText();
									}
								}
							}
												
						}
						
					}

					temp = query.FirstNamed(QN_MELVIZO_PLAYER_UPDATEMONEY_CURRENT_LEVEL_INFO);

					if(temp != null)
					{
						// A present clevelinfo always overwrites both fields: a missing or
						// unparsable cmoney such as "abc" yields 0, while "15000" yields 15000. If
						// clevelinfo is absent, neither field is touched.
						long currentLevelMoney = 0L;
						
						XmlElement currentLevelInfo = temp.FirstNamed (QN_MELVIZO_PLAYER_UPDATEMONEY_CURRENT_LEVEL_MONEY);
						if (currentLevelInfo != null) {
							// TryParse sets the out value to 0 on failure, including text beyond
							// the long range.
							Int64.TryParse (currentLevelInfo.BodyText(), out currentLevelMoney);
						}

						infoData.currentLevelMoney = currentLevelMoney;

						int currentLevel = 0;
						
						currentLevelInfo = temp.FirstNamed (QN_MELVIZO_PLAYER_UPDATEMONEY_CURRENT_LEVEL_LEVEL);
						if (currentLevelInfo != null) {
							Int32.TryParse (currentLevelInfo.BodyText(), out currentLevel);
						}

						infoData.currentLevel = currentLevel;
					 
					}

					// Same handling as clevelinfo, for the next level's money threshold and level
					// number.
					temp = query.FirstNamed(QN_MELVIZO_PLAYER_UPDATEMONEY_NEXT_LEVEL_INFO);
					
					if(temp != null)
					{
						long nextLevelMoney = 0L;
						
						XmlElement nextLevelInfo = temp.FirstNamed (QN_MELVIZO_PLAYER_UPDATEMONEY_NEXT_LEVEL_MONEY);
						if (nextLevelInfo != null) {
							Int64.TryParse (nextLevelInfo.BodyText(), out nextLevelMoney);
						}

						infoData.nextLevelMoney = nextLevelMoney;
						
						int nextLevel = 0;
						
						nextLevelInfo = temp.FirstNamed (QN_MELVIZO_PLAYER_UPDATEMONEY_NEXT_LEVEL_LEVEL);
						if (nextLevelInfo != null) {
							Int32.TryParse (nextLevelInfo.BodyText(), out nextLevel);
						}

						infoData.nextLevel = nextLevel;
						
					}

					FirePlayerUpdateMoneyReceived (infoData);
				}
			}
		}
		
		
		/// <summary>
		/// Virtual, so subclasses can override delivery. Each update is logged through Unity's
		/// Debug.LogError before dispatch.
		/// </summary>
		protected virtual void FirePlayerUpdateMoneyReceived (PlayerInfoData infoData)
		{
			UnityEngine.Debug.LogError("inside update money success");
			// Copying the delegate first means an unsubscribe on another thread between the check
			// and the call cannot leave a null to invoke.
			EventHandler<GenericEventArgs1<PlayerInfoData>> handler = OnPlayerUpdateMoneyReceived;
			if (handler != null) {
				handler (this, new GenericEventArgs1<PlayerInfoData> (infoData));
			}
		}
		
		/// <summary>
		/// Raised synchronously, on the thread that called HandleStanza, once per parsed set
		/// stanza.
		/// </summary>
		public event EventHandler<GenericEventArgs1<PlayerInfoData>> OnPlayerUpdateMoneyReceived;
		

	}
}
