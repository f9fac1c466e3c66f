/*
 * Customer login, which returns a user id, and registration, implemented by UserRepository.
 */
using System.Web;

namespace Website.Models
{
    public interface IUser
    {
        int Login(string email, string password);
         void Register(User u);
    }
}
