namespace cricket
{
    //Changing the order of enum values as audio video session types are integers not flags now.
    public enum AudioVideoSessionType
    {
        /// <summary>
        /// Each value sets one distinct bit, and ENone, which is zero, is the default.
        /// </summary>
        ENone = 0,
        EAudio = 0x1,
        EAudioSecure = 0x2,
        EAudioVideo = 0x4,
        EAudioVideoTV = 0x8,
    };
    //H264_PT,H263_PT,H261_PT
    public enum PayloadType
    {
        H264_PAYLOAD = 97,
        H263_PAYLOAD = 98,
        H261_PAYLOAD = 31
    };
}
