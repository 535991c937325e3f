/*
 * Event handler signature taking the sender and a ValidationEventArgs.
 */
namespace Newtonsoft.Json.Schema
{
    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}
