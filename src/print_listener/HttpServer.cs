/*
 * Declares an abstract server base that stores a port number and holds a listener field and an
 * active flag, plus a subclass that only passes its port to the base.
 */
namespace print_listener
{
    using System.Net.Sockets;

    public abstract class HttpServer
    {
        protected int port;
        TcpListener listener;
        bool is_active = true;
        public HttpServer(int port)
        {
            this.port = port;
           
        }

    public void listen()
        {

            while (is_active)
            {
               
            }
           
        }
    }

    public class MyHttpServer : HttpServer
    {
        public MyHttpServer(int port): base(port)
        {
        }
    }


}
