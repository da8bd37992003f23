/*
 * Declares an empty class in the deprecated namespace, holding no members.
 */
#pragma warning disable 109

using System.Net.Sockets;
using JsonFx.Json;

namespace deprecated
{
    public class Deprecated
    {
    }
}
