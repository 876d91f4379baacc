/*
 * Serializable event-data base whose constructor runs the derived InitObject override only when
 * its flag is true.
 */
namespace SunapiServerWeb.datastructure
{
    [System.SerializableAttribute()]
    public abstract class IEventData
    {
        public abstract void InitObject(); // 파생 클래스에서 구현
        public IEventData(bool initObject)
        {
            if (initObject)
            {
                InitObject();
            }
        }
    }
}
