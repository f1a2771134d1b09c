/*
 * Declares an empty interface that has no members to implement.
 */
namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger
{
    public interface IPropertyDescriptorBroker
    {
    }
}
