// Stand-in for the EtiRegRW registry component: the type only, as the program calls no member.
using System.ComponentModel;

namespace EtiRegRW
{
    public class EtiRegRW : Component
    {
    }
}
