/*
 * Pairs an id with a category, both fixed at construction.
 */
namespace DRAREBEX.FGEngine.CollisionService
{
    public class CollisionTag
    {
        public CollisionTag(int id, int category)
        {
            Id = id;
            Category = category;
        }

        public int Id { get; private set; }
        public int Category { get; private set; }
    }
}
