/*
 * Declares private types nested in the partial Form1 class. These are two delegate signatures, one
 * taking a sender with PublisherListenerEventArgs and one taking DexEvArgs, plus an enum of
 * language ids.
 */
using System.Windows.Forms;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Services;
using EtiRegRW;
using PrileFen;


namespace Jalbevel
{
    public partial class Form1 : Form, IEventListener
    {
        private delegate void CrossThreadEventHandler(object sender, PublisherListenerEventArgs args);
        private delegate void DexEvCallBack(DexEvArgs e);

        // --- languages id table---//
        private enum LANGUAGES
        {
            /// <summary>
            /// Values are implicit, starting at 0 and rising by one in declaration order, so
            /// English is 1 and None is 7; inserting a member shifts every later value.
            /// </summary>
            Reserved,       //0
            English,    //1
            French,     //2
            Hungarian,  //3
            Reserve1,   //4
            Spanish,    //5
            Custom,     //6
            None        //7
        }
    }
}
