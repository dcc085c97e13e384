/*
 * Describes one animation event with its payload and a flag, stamped with the time it was
 * constructed.
 */
namespace TeenPatti.Game
{
    using TeenPatti.Helpers;
    
    //Animation class
    public class TeenPattiAnimations
    {
        public TeenPattiAnimationEvent m_event;
        public object item;
        public bool booleanFlag;
        public long createdTime; 

        public TeenPattiAnimations()
        {
            booleanFlag = false;
            createdTime = TimeParser.getCurrentTime(); 
        }
    }
}
