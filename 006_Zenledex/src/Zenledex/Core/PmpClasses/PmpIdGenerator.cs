/*
 * Works like IdGenerator, except that the start-id constructor always begins marks at 1. Ids count
 * up by one and marks double, running 1, 2, 4.
 */
namespace Zenledex.Core.PmpClasses
{
    public class PmpIdGenerator
    {
        private int nextId;
        private int nextMark;

        public PmpIdGenerator()
        {
            nextId = 1;
            nextMark = 1;
        }

        public PmpIdGenerator(int startId)
        {
            nextId = startId;
            nextMark = 1;
        }

        public int GetId()
        {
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
