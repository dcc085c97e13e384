/*
 * Extends Friend with the signed-in player's chips, diamonds, gems and level, plus plain
 * level-progress values. The Money, Diamond, Gems and Level setters raise a property-changed
 * notice named after the property. Money and Level hide Friend's members with new, so code that
 * holds the object as a Friend reads Friend's values, not these.
 */
namespace TeenPatti.Data
{
    using libjingleCSharp.Source.engine;

    //the player signed in on this client, with his chips, diamonds, gems and level
    public class CurrentUser : Friend
    {
        // fields
        private long money_;
        private long diamond_;
        private long gems_;
        private int level_;

        // chips left to the player once a buy-in or tip is taken from Money
        public long grossChips;

        // constructors
        public CurrentUser(Gender gender, string name, string id, string jid)
            : base(gender, name, id, jid)
        {
        }

        // properties
        public new long Money
        {
            get { return this.money_; }
            set
            {
                // Every new Money value also resets grossChips, dropping any buy-in or tip taken
                // from it earlier.
                this.money_ = value;
                this.grossChips = value;
                this.NotifyPropertyChanged("Money");
            }
        }

        public long Diamond
        {
            get { return this.diamond_; }
            set
            {
                this.diamond_ = value;
                this.NotifyPropertyChanged("Diamond");
            }
        }

        public long Gems
        {
            get { return this.gems_; }
            set
            {
                this.gems_ = value;
                this.NotifyPropertyChanged("Gems");
            }
        }

        public new int Level
        {
            get { return this.level_; }
            set
            {
                this.level_ = value;
                this.NotifyPropertyChanged("Level");
            }
        }

        /// <summary>
        /// These level values are plain auto-properties and send no change notice.
        /// </summary>
        public int MaxLevel
        { get; set; }

        public int CurrentLevel
        { get; set; }

        public long CurrentLevelMoney
        { get; set; }

        public int NextLevel
        { get; set; }

        public long NextLevelMoney
        { get; set; }
    }//class CurrentUser
}
