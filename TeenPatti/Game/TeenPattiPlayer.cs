/*
 * Holds one card-game player's state: chips, diamonds, rounds won, level, whether they are
 * playing, whether they have seen their cards, their last bet and action, a gift index, and three
 * card lists for hand, table and six cards. Values come in from outside through plain setters, and
 * setLastAction turns action strings into PLAYER_LAST_BET values. copy builds a separate player
 * with the same contact and the same Card objects held in new lists, so changing one player's
 * lists leaves the other's alone. Cards added through addSixCards and addTableCards replace any
 * card with the same base value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CardsFramework;
using TeenPatti.Data;
using TeenPatti.Structs;
using TeenPatti.NetworkInterface;

namespace TeenPatti.Game
{
	public class TeenPattiPlayer
	{
		public bool dealer { get; private set;}
		public Friend contact;
		public bool IsLeader {get; set;}
		public enum PlayerState
		{
			NOT_PLAYING,
			PLAYING
		};
		public long totalChips;
		public long roundsWon;
		public long totalDiamonds;

		public string playerLevel;
		public PlayerState playerState;
		public bool hasSeenCards;
		
		int giftIndex;
		int lastBet;
		/// <summary>
		/// Kind of the last move; it keeps the enum's default until setLastAction runs.
		/// </summary>
		PLAYER_LAST_BET lastBetInfo;
		public List<Card> handCards;
		public List<Card> tableCards; 
		public List<Card> sixCards;
		
		public List <GameMessageStruct> privateChatVector;
		

		public bool isBlocked;


		public TeenPattiPlayer(Friend inContact)
		{
			totalChips = 0;
			totalDiamonds = 0;
			roundsWon = 0;
			playerLevel = string.Empty;
			dealer = false;
			playerState = PlayerState.NOT_PLAYING;
			IsLeader = false;
			hasSeenCards = false;
			contact = inContact;
			lastBet = 0;
			giftIndex = -1;
			handCards = new List<Card>();
			tableCards = new List<Card>();
			sixCards = new List<Card>();
			privateChatVector = new List<GameMessageStruct>();
		}
		
		/// <summary>
		/// Private chat and isBlocked are not carried over, so the copy starts with an empty chat
		/// list and isBlocked false. Cards are added through the add methods, so the base-value
		/// rule still applies to the six-card and table lists.
		/// </summary>
		public TeenPattiPlayer copy()
		{
			TeenPattiPlayer toReturn = new TeenPattiPlayer(this.contact);
			toReturn.totalChips = totalChips;
			toReturn.totalDiamonds = totalDiamonds;
			toReturn.playerLevel = playerLevel;
			toReturn.dealer = dealer;
			toReturn.playerState = playerState;
			toReturn.IsLeader = IsLeader;
			toReturn.hasSeenCards = hasSeenCards;
			toReturn.lastBet = lastBet;
			toReturn.giftIndex = giftIndex;
			toReturn.lastBetInfo = lastBetInfo;
			toReturn.roundsWon = roundsWon;
			foreach(Card card in handCards)
			{
				toReturn.addCardInHand(card);
			}
			foreach(Card card in sixCards)
			{
				toReturn.addSixCards(card);
			}
			foreach(Card card in tableCards)
			{
				toReturn.addTableCards(card);
			}
			return toReturn;
		}
		public void removeAllCardsFromHand()
		{
			handCards.Clear();
		}
		public void addCardInHand(Card card)
		{
			handCards.Add(card);
		}
		public void removeAllSixCards()
		{
			sixCards.Clear();
		}
		
		/// <summary>
		/// Returns the live list, so a caller that changes it changes this player.
		/// </summary>
		public List<Card> getSixCards()
		{
			return sixCards;
		}
		
		/// <summary>
		/// Removes every card with a matching base value before adding, so the newest card for a
		/// value wins. For example, a list holding base values 3 and 7 becomes 3 and the new 7
		/// after another 7 is added.
		/// </summary>
		public void addSixCards(Card card)
		{
			for(int i = sixCards.Count - 1; i >= 0; i--)
			{
				if(card.getBaseValue() == sixCards[i].getBaseValue())
				{
					sixCards.RemoveAt(i);
				}
			}				
			
			sixCards.Add(card);
		}
		public void removeSomeSixCards(Card cards)
		{
			if(sixCards.Contains(cards))
			{
				sixCards.Remove(cards);
			}
			
			
		}
		public void removeAllTableCards()
		{
			tableCards.Clear();
		}
		
		public List<Card> getTableCards()
		{
			return tableCards;
		}
		
		/// <summary>
		/// Follows the same replace-by-base-value rule as addSixCards.
		/// </summary>
		public void addTableCards(Card card)
		{
			for(int i = tableCards.Count - 1; i >= 0; i--)
			{
				if(card.getBaseValue() == tableCards[i].getBaseValue())
				{
					tableCards.RemoveAt(i);
				}
			}				
			
			tableCards.Add(card);
		}
		public void setPlayerLevel(string level)
		{
			playerLevel = level;
		}
		public string getPlayerLevel()
		{
			// A null or empty level is stored back as "1", so later reads return the same value.
			if(playerLevel == null || playerLevel.Length < 1)
			{
				playerLevel = "1";
			}
			return playerLevel;
		}
		public void setTotalDiamonds(long diamonds)
		{
			totalDiamonds = diamonds;
		}
		public long getTotalDiamonds()
		{
			return totalDiamonds;
		}

		public void IncreasePlayerDiamonds(long diamonds)
		{	
			totalDiamonds = totalDiamonds + diamonds;
		}

		public void setTotalChips(long chips)
		{
			totalChips = chips;
		}
		public long getTotalChips()
		{
			return totalChips;
		}
		public void setRoundsWon(long round)
		{
			roundsWon = round;
		}
		public long getRoundsWon()
		{
			return roundsWon;
		}
		public void IncreasePlayerChips(long chips)
		{	
			totalChips = totalChips + chips;
		}
		public void setPlaying()
		{
			playerState = PlayerState.PLAYING;
		}
		public bool isPlaying()
		{
			return (playerState == PlayerState.PLAYING);
		}
		public void setNotPlaying()
		{
			playerState = PlayerState.NOT_PLAYING;
		}
		public bool isNotPlaying()
		{
			return (playerState == PlayerState.NOT_PLAYING);
		}
		public void setCardsSeen(bool boolean)
		{
			hasSeenCards = boolean;
		}
		public bool getSeenCards()
		{
			return hasSeenCards;
		}
		public int getLastBet()
		{
			return lastBet;
		}
		public void setLastBet(int bet)
		{
			lastBet = bet;
		}
		/// <summary>
		/// Maps an action string to PLAYER_LAST_BET: null means no bet, an empty string means the
		/// initial boot, and both show strings map to SHOW. Any other string leaves the previous
		/// value unchanged.
		/// </summary>
		public void setLastAction(string lastaction)
		{
			if(lastaction == null)
			{
				lastBetInfo = PLAYER_LAST_BET.NO_BET;
			}
			else if(lastaction.Equals(string.Empty))
			{
				lastBetInfo = PLAYER_LAST_BET.INITIAL_BOOT;
			}
			else if(lastaction.Equals("betblind"))
			{
				lastBetInfo = PLAYER_LAST_BET.BLIND;
			}
			else if(lastaction.Equals("betblind_raise"))
			{
				lastBetInfo = PLAYER_LAST_BET.BLIND_RAISE;
			}
			else if(lastaction.Equals("betchaal"))
			{
				lastBetInfo = PLAYER_LAST_BET.CHAAL;
			}
			else if(lastaction.Equals("betchaal_raise"))
			{
				lastBetInfo = PLAYER_LAST_BET.CHAAL_RAISE;
			}
			else if(lastaction.Equals("side_showchaal"))
			{
				lastBetInfo = PLAYER_LAST_BET.SIDE_SHOW;
			}
			else if(lastaction.Equals("showblind") || lastaction.Equals("showchaal"))
			{
				lastBetInfo = PLAYER_LAST_BET.SHOW;
			}
		}
		public void setLastAction(PLAYER_LAST_BET lastaction)
		{
			lastBetInfo = lastaction;
		}
		public PLAYER_LAST_BET getLastAction()
		{
			return lastBetInfo;
		}
		public void setDealer(bool dealer)
		{
			this.dealer = dealer;
		}
		public void setGiftIndex(int index)
		{
			giftIndex = index;
		}
		public int getGiftIndex()
		{
			return giftIndex;
		}
		/// <summary>
		/// Looks up the texture through the app-wide MainApp instance using giftIndex, which starts
		/// at −1.
		/// </summary>
		public Texture getGiftBitmap()
		{
			return MainApp.m_mainApp.getGiftBitmap(giftIndex);
		}
		public TeenPattiPlayer removeAllCardsFromHandSprite()
		{
			return null;	
		}
		public PlayerState getPlayerState()
		{
			return playerState;	
		}
		public int getCardsCount()
		{
			return handCards.Count;
		}
		public void setPlayerState(PlayerState inPlayerState)
		{
			playerState = inPlayerState;
		}
		/// <summary>
		/// An empty list keeps the current hand; otherwise the hand is replaced, in order, by one
		/// Card built from each string.
		/// </summary>
		public void addCardsFromVector(List<string> cards)
		{
			if(cards.Count > 0)
			{
				removeAllCardsFromHand();
			}
			foreach(string card in cards)
			{
				Card cardObj = new Card(card);
				addCardInHand(cardObj);
			}
		}
		/// <summary>
		/// Fills the hand with count cards, each built from −1; a count of zero or less leaves the
		/// hand unchanged.
		/// </summary>
		public void addUnknownCardsInHandOfPlayer(int count)
		{
			if(count > 0)
			{
				removeAllCardsFromHand();
			}
			for(int i=0 ;i < count; i++)
			{
				Card cardObj = new Card(-1);
				addCardInHand(cardObj);
			}
		}

	}
}
