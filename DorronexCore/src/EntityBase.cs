/*
 * Serves as the common base for entities built from a response stream; its constructor does
 * nothing with the stream.
 */
using System.IO;

namespace Dorronex.Core
{
    public abstract class EntityBase
    {
        public EntityBase(MemoryStream stream)
        {
        }
    }
}
