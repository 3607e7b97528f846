/*
 * Declares an empty AutoLinkTextService class in SyroVia.Web, with no fields or methods.
 */
using System.Web;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using MySql.Data.MySqlClient;
using System.Runtime.Serialization.Json;
using Elsavel.Data;
using Elsavel;
namespace SyroVia.Web
{
    public class AutoLinkTextService
    {

    }
}
