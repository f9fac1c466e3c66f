/*
 * Declares an empty DAL class with no members.
 */
using System.Web;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Security.Cryptography;

namespace WebSite
{
    public class DAL
    {
    }
}
