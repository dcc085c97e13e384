/*
 * Holds what the client knows about one player and tells bound views when that changes. Each
 * setter with a backing field stores the value, then raises PropertyChanged with the property's
 * name. FriendId, IsGameFriend, Hash and Rank are auto-properties and raise nothing. The
 * constructor goes through the FriendName, FriendId and FriendJid setters, so those events fire
 * before anyone can have subscribed. CompareTo orders players by name, so List.Sort on Friends
 * gives an alphabetical list.
 */
namespace TeenPatti.Data
{
    using System;
    using System.ComponentModel;
    using libjingleCSharp.Source.engine;
    using libjingleCSharp.Source.XMPP;
    using TeenPatti.Structs;
    using UnityEngine;

    //a player the client knows: a friend, a player at the table or on the leaderboard
    public class Friend : INotifyPropertyChanged, IComparable<Friend>
    {
        // fields
        private Gender gender_;
        private Jid friendJid_;
        private string friendName_;
        private byte[] avatarImage_;
        private bool isOnline_;
        private PlayerTableInfo playerTableInfo_;
        private string money_;
        private string level_;

        public event PropertyChangedEventHandler PropertyChanged;

        // the avatar shown while a player has none
        public static byte[] DEFAULT_IMAGE_MALE
        {
            // Each read loads the "player_avatar" texture from Resources and encodes it to JPEG
            // again, so every caller gets a new array. EncodeToJPG needs the texture to be
            // readable.
            get { return Resources.Load<Texture2D>("player_avatar").EncodeToJPG(); }
        }

        // constructors
        public Friend(Gender gender, string name, string id, string jid)
        {
            this.gender_ = gender;
            this.FriendName = name;
            this.FriendId = id;
            // A null or empty jid leaves FriendJid null instead of building a Jid from it, so code
            // reading FriendJid must allow for null.
            this.FriendJid = string.IsNullOrEmpty(jid) ? null : new Jid(jid);
        }

        // properties
        public string FriendId
        { get; set; }

        public bool IsGameFriend
        { get; set; }

        public string Hash
        { get; set; }

        public string Rank
        { get; set; }

        public Jid FriendJid
        {
            get { return this.friendJid_; }
            set
            {
                this.friendJid_ = value;
                this.NotifyPropertyChanged("FriendJid");
            }
        }

        public string FriendName
        {
            get { return this.friendName_; }
            set
            {
                this.friendName_ = value;
                this.NotifyPropertyChanged("FriendName");
            }
        }

        public byte[] AvatarImage
        {
            get { return this.avatarImage_; }
            set
            {
                this.avatarImage_ = value;
                this.NotifyPropertyChanged("AvatarImage");
            }
        }

        public bool IsOnline
        {
            get { return this.isOnline_; }
            set
            {
                this.isOnline_ = value;
                this.NotifyPropertyChanged("IsOnline");
            }
        }

        public PlayerTableInfo PlayerTableInfo
        {
            get { return this.playerTableInfo_; }
            set
            {
                this.playerTableInfo_ = value;
                this.NotifyPropertyChanged("PlayerTableInfo");
            }
        }

        public string Money
        {
            get { return this.money_; }
            set
            {
                this.money_ = value;
                this.NotifyPropertyChanged("Money");
            }
        }

        public string Level
        {
            get { return this.level_; }
            set
            {
                this.level_ = value;
                this.NotifyPropertyChanged("Level");
            }
        }

        // methods
        public int CompareTo(Friend other)
        {
            // The comparison is ordinal and ignores case, so "alice" sorts before "Bob". A null
            // FriendName sorts before any name. other must not be null, since other.FriendName is
            // read directly.
            return string.Compare(this.FriendName, other.FriendName, StringComparison.OrdinalIgnoreCase);
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            // The handler is copied to a local before the null check, so a subscriber removed
            // between the check and the call can't cause a null invocation.
            PropertyChangedEventHandler pce = this.PropertyChanged;

            if (pce != null)
            {
                pce(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }//class Friend
}
