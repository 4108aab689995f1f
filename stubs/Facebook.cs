// Stand-in for the Facebook SDK: there is no sign-in service here, so Init only says that it ran.
namespace Facebook.Unity
{
    public static class FB
    {
        public static void Init() => UnityEngine.Debug.Log("Facebook SDK initialised");
    }
}
