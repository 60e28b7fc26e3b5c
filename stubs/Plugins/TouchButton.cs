// Stand-in for the on-screen TouchButton control (not the real package): the game only holds a reference to it.
public class TouchButton : UnityEngine.MonoBehaviour { }
