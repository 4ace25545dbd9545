namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    ///     Represents the data transfer object to update a user.
    /// </summary>
    public class UpdateServerUserDto
    {
        public string Email { get; set; }

        public string UserName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Tags { get; set; }
    }
}
