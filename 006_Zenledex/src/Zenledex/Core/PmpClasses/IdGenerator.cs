/*
 * Hands out ids that count up by one and marks that double from their start, so marks begun at 1
 * run 1, 2, 4, 8.
 */
namespace Zenledex.Core.PmpClasses
{
    public class IdGenerator
    {
        private int nextId;
        private int nextMark;

        public IdGenerator()
        {
            nextId = 1;
            nextMark = 1;
        }

        public IdGenerator(int startId, int startMark = 1)
        {
            nextId = startId;
            nextMark = startMark;
        }

        public int GetId()
        {
            // Returns the current id and then advances, so a default generator yields 1, 2, 3.
            return nextId++;
        }

        public int GetMark()
        {
            int mark = nextMark;
            nextMark *= 2;
            return mark;
        }
    }
}
