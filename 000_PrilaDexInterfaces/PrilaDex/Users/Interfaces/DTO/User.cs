/*
 * A program user's record with a copy constructor that copies each of its twelve properties. Every
 * property is a value type, a nullable value type or an immutable string, so editing the copy
 * never changes the original.
 */
using System;

namespace PrilaDex.Users.Interfaces.DTO
{
    /// <summary>
    /// A program user.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Leaves every property at its default: null strings and dates, false, zero, and
        /// AuthenticationMode.Standard.
        /// </summary>
        public User()
        {
        }

        /// <summary>
        /// Copies every field of the given user.
        /// </summary>
        public User(User user)
        {
            // A null argument throws NullReferenceException here. Any property added to the class
            // must also be copied in this constructor, or copies will silently lose it.
            ActiveFrom = user.ActiveFrom;
            ActiveTo = user.ActiveTo;
            Authentication = user.Authentication;
            Description = user.Description;
            FirstName = user.FirstName;
            Hidden = user.Hidden;
            Id = user.Id;
            Login = user.Login;
            Password = user.Password;
            SecondName = user.SecondName;
            Surname = user.Surname;
            UserType = user.UserType;
        }

        public DateTime? ActiveFrom { get; set; }
        public DateTime? ActiveTo { get; set; }
        public AuthenticationMode Authentication { get; set; }
        public string Description { get; set; }
        public string FirstName { get; set; }
        public bool Hidden { get; set; }
        public int Id { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string SecondName { get; set; }
        public string Surname { get; set; }
        public int UserType { get; set; }
    }
}
