/// <summary>
/// Animation states. Walk, dance1 and dance2 follow idle as 1 to 3, anm_ufo1 is 6, and 4 and 5 are
/// unnamed.
/// </summary>
public enum SpineState{idle = 0, walk, dance1, dance2,anm_ufo1 = 6}
