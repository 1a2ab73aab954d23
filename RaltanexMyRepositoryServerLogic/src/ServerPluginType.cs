/*
 * Lists three int-backed stages; declaration order gives them the values 0, 1 and 2.
 */
namespace Raltanex.MyRepositoryServerLogic
{
    public enum ServerPluginType : int
    {
        BeforeInsert,
        BeforeUpdate,
        BeforeRemove
    }
}
