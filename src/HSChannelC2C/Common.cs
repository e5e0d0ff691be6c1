/*
 * Defines the RMI ids for channel peer-to-peer messages, the range 4001 through 4014, in two
 * forms: an array and one named constant per message. The array comments name each entry in the
 * same order as the constants, so both describe the same set of messages.
 */
using Nettention.Proud;

namespace HSChannelC2C
{
    partial class Common
    {
        // RMI 항목수 정보만 별도로 보관함
        public static RmiID[] RmiIDList = {
                                            (RmiID)4001, // ChannelChat
                                            (RmiID)4002, // HeroInfo     
                                            (RmiID)4003, // HeroChangeState      
                                            (RmiID)4004, // HeroChangeEquipedItem
                                            (RmiID)4005, // HeroChangeEquipedCostume 
                                            (RmiID)4006, // HeroChangeVisibleCostume 
                                            (RmiID)4007, // HeroLevelUp   
                                            (RmiID)4008, // HeroChangeName  
                                            (RmiID)4009, // HeroChangeGuild     
                                            (RmiID)4010, // HeroDash 
                                            (RmiID)4011, // RequestPVP
                                            (RmiID)4012, // CancelPVP
                                            (RmiID)4013, // DenyPVP
                                            (RmiID)4014, // FailedPVP
                                        };

        /// <summary>
        /// Each constant equals the array entry at the same position, and the values run one apart.
        /// A new message must be added in both places in step, which for the next one would be
        /// 4015.
        /// </summary>
        public const Nettention.Proud.RmiID ChannelChat = (Nettention.Proud.RmiID)4001;
        public const Nettention.Proud.RmiID HeroInfo = (Nettention.Proud.RmiID)4002;
        public const Nettention.Proud.RmiID HeroChangeState = (Nettention.Proud.RmiID)4003;
        public const Nettention.Proud.RmiID HeroChangeEquipedItem = (Nettention.Proud.RmiID)4004;
        public const Nettention.Proud.RmiID HeroChangeEquipedCostume = (Nettention.Proud.RmiID)4005;
        public const Nettention.Proud.RmiID HeroChangeVisibleCostume = (Nettention.Proud.RmiID)4006;
        public const Nettention.Proud.RmiID HeroLevelUp = (Nettention.Proud.RmiID)4007;
        public const Nettention.Proud.RmiID HeroChangeName = (Nettention.Proud.RmiID)4008;
        public const Nettention.Proud.RmiID HeroChangeGuild = (Nettention.Proud.RmiID)4009;
        public const Nettention.Proud.RmiID HeroDash = (Nettention.Proud.RmiID)4010;
        /// <summary>
        /// The last four ids, 4011 to 4014, cover the PVP request, cancel, deny and failure
        /// messages.
        /// </summary>
        public const Nettention.Proud.RmiID RequestPVP = (Nettention.Proud.RmiID)4011;
        public const Nettention.Proud.RmiID CancelPVP = (Nettention.Proud.RmiID)4012;
        public const Nettention.Proud.RmiID DenyPVP = (Nettention.Proud.RmiID)4013;
        public const Nettention.Proud.RmiID FailedPVP = (Nettention.Proud.RmiID)4014;
    }
}
