// Stand-in for MiniJSON's Json class: the game only names the type (TypesConstants), it calls nothing on it.
namespace MiniJSON
{
    public static class Json
    {
    }
}
