// Stand-in for Unity's Video, Playables, Audio, Assertions, Networking and Experimental.LowLevel namespaces: the game only imports them, so each holds one empty type.
namespace UnityEngine.Video { public sealed class VideoPlayer : Behaviour { } }
namespace UnityEngine.Playables { public class PlayableDirector : Behaviour { } }
namespace UnityEngine.Audio { public class AudioMixer : Object { } }
namespace UnityEngine.Assertions { public static class Assert { } }
namespace UnityEngine.Networking { public class UnityWebRequest { } }
namespace UnityEngine.Experimental.LowLevel { public static class PlayerLoop { } }
