// Stand-in for the DynamicBone hair physics package (not the real package): the game only turns it off or removes it.
public class DynamicBone : UnityEngine.MonoBehaviour { }
