/*
 * Declares an empty public class in the NVROutput4 namespace.
 */
namespace NVROutput4
{
    public class ClsConfig
    {
    }
}
