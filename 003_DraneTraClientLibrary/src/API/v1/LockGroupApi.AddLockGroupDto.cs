/*
 * Body for creating a lock group: name, description, and the ids of locks and access rights to
 * link.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    using System.Collections.Generic;

    public class AddLockGroupDto
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public IEnumerable<int> LockIds { get; set; }
        public IEnumerable<int> AccessRightIds { get; set; }
    }
}
