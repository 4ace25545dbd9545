/*
 * Body that UpdateLockGroupAsync posts as JSON: name, description, and collections of access-right
 * and lock ids.
 */
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    public class UpdateLockGroupDto
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public IEnumerable<int> AccessRightIds { get; set; }
        public IEnumerable<int> LockIds { get; set; }
    }
}
