// Stand-in for the host's GlobalizedObject, the base class of its object types. Nothing of it is
// called by the object type, so it is empty.
namespace DRAVEVIO.PCM.ObjectTypes
{
    public class GlobalizedObject
    {
    }
}
