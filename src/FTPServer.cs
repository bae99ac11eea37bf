/*
 * Runs a minimal FTP server on a background thread so that one selected device can log in and
 * download or upload files under a local root directory. ListenClientConnect binds a listener,
 * accepts control connections and starts one thread per client running UserProcessing.
 * UserProcessing reads command lines and dispatches them through a three-step login state held in
 * User.loginOK. Each data transfer opens a second connection, either passively through a listener
 * made by PASV or actively to the endpoint given by PORT, wrapped in a UserSession that is closed
 * after the transfer. Received lines and progress reach the host through the ReceiveMes event,
 * raised on the server's own threads.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;


//此类是 ftp 服务端类
namespace 边缘网关lite版配置工具
{





    //ftp服务类
    public class FTPServer
    {



        /// <summary>
        /// Assigned on the listening thread; it stays null until ListenClientConnect first runs.
        /// </summary>
        public TcpListener myTcpListener = null;

        public Thread listenThread;
        /// <summary>
        /// Set by the constructor but replaced with a new random value whenever binding fails, so
        /// once listening it holds the port actually bound, which may differ from the one
        /// requested.
        /// </summary>
        public int port;
        /// <summary>
        /// 端口建立失败自动换端口的时候用到
        /// </summary>
        Random random = new Random();
        /// <summary>
        /// Every STOR writes under this name, whatever file name the client sends.
        /// </summary>
        public string updateFileName = "config.zip";
        /// <summary>
        /// Root of each client's file tree; copied into User.workDir when a connection is accepted,
        /// so later changes affect only new connections.
        /// </summary>
        public string updateFileDir { get; set; }
        /// <summary>
        /// 只有这个地址的设备能登录：当前选中设备的 IP，未选设备时谁都不能登录
        /// </summary>
        public string deviceIP { get; set; }

        /// <summary>
        /// Raised from the listener and client threads, not the UI thread. The second argument is
        /// empty for plain log lines and carries a state text for device connected, send complete
        /// or upload complete.
        /// </summary>
        public event ReceiveClientMes ReceiveMes;
        public delegate void ReceiveClientMes(string str, string state = "");

        public FTPServer(int port)
        {
            this.port = port;
            updateFileDir = "D:";
            if (myTcpListener != null)
            {
                myTcpListener.Stop();
                myTcpListener = null;
                listenThread.Abort();

            }

            // The listener runs on a background thread, so it does not keep the process alive when
            // the application exits.
            listenThread = new Thread(new ThreadStart(ListenClientConnect));
            listenThread.IsBackground = true;
            listenThread.Start();

        }
        public FTPServer()
        {
            // Random.Next excludes the upper bound, so the port falls in 20000 to 49999.
            port = random.Next(20000, 50000);
            updateFileDir = "D:";
            if (myTcpListener != null)
            {
                myTcpListener.Stop();
                myTcpListener = null;
                listenThread.Abort();

            }

            listenThread = new Thread(new ThreadStart(ListenClientConnect));
            listenThread.IsBackground = true;
            listenThread.Start();
        }

        private void ListenClientConnect()
        {
            bool isCon = false;
            // Up to ten attempts; each failed bind replaces port with a fresh random value in
            // 20000 to 49999 before the next try.
            for (int i = 0; i < 10; i++)
            {
                //用指定的端口初始化一个新的Tcp监听器
                try
                {
                    myTcpListener = new TcpListener(IPAddress.Any, port);
                    myTcpListener.Start();
                    isCon = true;
                }
                catch (Exception)
                {
                    isCon = false;
                    port = random.Next(20000, 50000);
                }
                if (isCon)
                {
                    break;
                }
            }
            if (!isCon)
            {
                // After this message the accept loop below still runs, and its first accept call
                // fails on the listener that never started, which ends the thread.
                MessageBox.Show("FTP服务端开启失败,本地升级功能将受影响");
            }

            while (true)
            {
                try
                {
                    TcpClient newClient = myTcpListener.AcceptTcpClient();
                    if (ReceiveMes != null)
                    {
                        ReceiveMes(newClient.Client.RemoteEndPoint.ToString(), "设备接入");
                    }
                    // Each connection gets its own User, starting at login state 0, with workDir
                    // taken from updateFileDir at this moment.
                    User newUser = new User();
                    newUser.commandSession = new UserSession(newClient);
                    newUser.workDir = updateFileDir;
                    //实例化user后，启动用户的线程
                    Thread userThread = new Thread(new ParameterizedThreadStart(UserProcessing));
                    userThread.IsBackground = true;
                    userThread.Start(newUser);
                }
                catch
                {
                    // Any accept failure, including the listener being stopped, ends the listening
                    // thread for good.
                    return;
                }
            }
        }

        /// <summary>
        /// 用户线程方法
        /// </summary>
        /// <param name="obj"></param>
        private void UserProcessing(object obj)
        {
            User user = (User)obj;
            //开始会话后，返回给Client一个提示链接的消息220
            string msg = "220 FTP Server v1.0";
            ReplyCommandToUser(user, msg);
            while (true)
            {
                string str = null;
                try
                {
                    str = user.commandSession.streamReader.ReadLine();
                    Console.WriteLine("收到:" + str);
                    if (ReceiveMes != null)
                    {
                        this.ReceiveMes(str);
                    }
                }
                catch (Exception)
                {
                    user.commandSession.tcpClient.Close();
                    return;
                }
                // ReadLine returns null when the client closes the control connection.
                if (str == null)
                {
                    user.commandSession.tcpClient.Close();
                    return;
                }
                //解析客户端发过来的命令.
                string command = str;
                string param = string.Empty;
                // Only a line containing a space is split and upper-cased, so "retr a.zip" becomes
                // command "RETR" and param "a.zip". A line without a space is compared as sent, so
                // "pwd" does not match "PWD".
                int sp = str.IndexOf(' ');
                if (sp != -1)
                {
                    command = str.Substring(0, sp).ToUpper();
                    param = str.Substring(command.Length).Trim();
                }
                // QUIT is honoured in every login state, before the state dispatch.
                if (command == "QUIT")
                {
                    user.commandSession.Close();
                    return;
                }
                try
                {
                    // loginOK drives the login: state 0 accepts only USER, state 1 only PASS, and
                    // state 2 the file commands below.
                    switch (user.loginOK)
                    {
                        case 0:
                            {
                                this.CommandUser(user, command, param);
                                break;
                            }
                        case 1:
                            {
                                this.CommandPassword(user, command, param);
                                break;
                            }
                        case 2:
                            {
                                switch (command)
                                {
                                    case "CWD":
                                        {
                                            CommandCWD(user, param);
                                            break;
                                        }
                                    case "PWD":
                                        {
                                            CommandPWD(user);
                                            break;
                                        }
                                    case "PASV":
                                        {
                                            CommandPASV(user);
                                            break;
                                        }

                                    case "PORT":
                                        {
                                            CommandPORT(user, param);
                                            break;
                                        }
                                    case "LIST":
                                        {
                                            CommandLIST(user, param);
                                            break;
                                        }
                                    case "NLST":
                                        {
                                            CommandNLST(user, param);
                                            break;
                                        }
                                    // NLIST is answered as a full LIST.
                                    case "NLIST":
                                        {
                                            CommandLIST(user, param);
                                            break;
                                        }

                                    case "RETR":
                                        {
                                            CommandRETR(user, param);
                                            break;
                                        }
                                    case "STOR":
                                        {
                                            CommandSTOR(user, param);
                                            break;
                                        }
                                    case "DELE":
                                        {
                                            CommandDELE(user, param);
                                            break;
                                        }

                                    case "TYPE":
                                        {
                                            CommandTYPE(user, param);
                                            break;
                                        }

                                    default:
                                        {
                                            msg = "502 command is not implemented.";
                                            ReplyCommandToUser(user, msg);
                                            break;
                                        }
                                }
                                break;
                            }
                    }
                }
                catch (Exception ee)
                {
                    if (ReceiveMes != null)
                    {
                        this.ReceiveMes(ee.Message);
                    }
                    // Any exception from a handler, such as an absent file or a failed data
                    // connection, becomes a 550 reply carrying the exception text, and the session
                    // keeps reading commands.
                    ReplyCommandToUser(user, "550 " + ee.Message);
                }
            }
        }

        #region 处理客户端指令的相关方法
        //发送信息到客户端
        private void ReplyCommandToUser(User user, string str)
        {
            try
            {
                // AutoFlush on the session writer sends the reply at once; a write failure is only
                // reported through ReceiveMes, and the caller carries on.
                user.commandSession.streamWriter.WriteLine(str);
                Console.WriteLine("发送:" + str);
            }
            catch
            {
                if (ReceiveMes != null)
                {
                    this.ReceiveMes(string.Format("向客户端（{0}）发送信息失败", user.commandSession.tcpClient.Client.RemoteEndPoint));
                }
            }
        }

        // 处理客户端uses指令
        private void CommandUser(User user, string command, string param)
        {
            string msg = string.Empty;

            // Any other command before login gets 501 and leaves the state at 0.
            if (command == "USER")
            {
                msg = "331 USER command OK, password required.";
                user.userName = param;
                user.loginOK = 1;
            }
            else
            {
                msg = "501 USER command syntax error.";
            }
            ReplyCommandToUser(user, msg);
        }
        /// <summary>
        /// /处理客户端Password指令
        /// </summary>
        /// <param name="user"></param>
        /// <param name="command"></param>
        /// <param name="param"></param>
        private void CommandPassword(User user, string command, string param)
        {
            string msg = string.Empty;

            // The password text is not checked. Login succeeds only when the client's remote
            // address equals deviceIP, so while deviceIP is null or empty nobody can log in.
            if (command == "PASS" && ((IPEndPoint)user.commandSession.tcpClient.Client.RemoteEndPoint).Address.ToString() == deviceIP)
            {
                msg = "230 User logged in success";
                user.loginOK = 2;
            }
            else if (command == "PASS")
            {
                msg = "530 Not logged in.";
                // A refused PASS drops back to state 0, so the client has to send USER again.
                user.loginOK = 0;
            }
            else
            {
                msg = "501 PASS command Syntax error.";
            }
            ReplyCommandToUser(user, msg);
            // Runs after every command in state 1, including refused ones, so each login attempt
            // starts at the root "/".
            user.currentDir = "/";
        }
        /// <summary>
        ///  处理客户端CWD指令
        /// </summary>
        private void CommandCWD(User user, string temp)
        {
            string msg = string.Empty;
            try
            {
                // Leading and trailing slashes are trimmed from the argument, so it is always
                // taken relative to the current directory. For example, workDir "D:", currentDir
                // "/" and "CWD sub" test "D:/sub".
                string tempDir = user.workDir + user.currentDir.TrimEnd('/') + "/" + temp.Trim('/');
                if (IsUnderWorkDir(user, tempDir) && Directory.Exists(tempDir))
                {
                    // Continuing the example, currentDir becomes "/sub/". It always ends with "/",
                    // which the other handlers rely on when they append a name.
                    user.currentDir = user.currentDir.TrimEnd('/') + "/" + temp.Trim('/') + "/";
                    msg = "250 Directory changed to '" + user.currentDir + "' successfully";
                }
                else
                {
                    // The reply names the unchanged current directory, not the requested one.
                    msg = "550 Directory '" + user.currentDir + "' does not exist";
                }
            }
            catch
            {
                msg = "502 Directory changed unsuccessfully";
            }
            ReplyCommandToUser(user, msg);

        }

        /// <summary>
        /// 处理客户端PWD指令.
        /// </summary>
        /// <param name="user"></param>
        private void CommandPWD(User user)
        {
            string msg = "257 '" + user.currentDir + "' is the current directory";


            ReplyCommandToUser(user, msg);


        }


        private void CommandLIST(User user, string parameter)
        {
            string result = string.Empty;
            // Month names come from en-US, so listings read the same whatever the machine's
            // culture.
            System.Globalization.DateTimeFormatInfo format = (new System.Globalization.CultureInfo("en-US", true)).DateTimeFormat;
            // Subdirectories of the current directory are read first, and are replaced only when
            // the argument names a valid subdirectory.
            string[] dirs = Directory.GetDirectories(user.workDir + user.currentDir);

            // 选项（如 -l、-a）不是目录名
            if (parameter.StartsWith("-"))
            {
                parameter = string.Empty;
            }
            if (!string.IsNullOrEmpty(parameter))
            {
                // The argument is appended directly to currentDir, relying on currentDir ending
                // with "/".
                if (IsUnderWorkDir(user, user.workDir + user.currentDir + parameter) && Directory.Exists((user.workDir + user.currentDir + parameter)))
                {
                    dirs = Directory.GetDirectories((user.workDir + user.currentDir + parameter));
                }
                else
                {
                    // When the argument is not an existing directory under the root, currentDir
                    // moves up one level: "/a/b/" becomes "/a/", and "/" becomes an empty string.
                    string temp = user.currentDir.TrimEnd('/');
                    user.currentDir = temp.Substring(0, temp.LastIndexOf("/") + 1);
                }
            }
            for (int i = 0; i < dirs.Length; i++)
            {
                string fileName = Path.GetFileName(dirs[i]);
                DirectoryInfo di = new DirectoryInfo(dirs[i]);
                // Each directory line holds "dwr-", the host name, the abbreviated month plus " dd
                // yyyy" from the creation time, and the name, separated by tabs; directories carry
                // no size.
                string tempData = "dwr-" + "\t" + Dns.GetHostName() + "\t" + format.GetAbbreviatedMonthName(di.CreationTime.Month) + di.CreationTime.ToString(" dd yyyy") + "\t" + fileName + Environment.NewLine;
                result += tempData;
            }
            // Files are read from currentDir as it stands now, which the branch above may have
            // moved up a level.
            string[] filePathes = Directory.GetFiles(user.workDir + user.currentDir);
            if (!string.IsNullOrEmpty(parameter))
            {
                if (IsUnderWorkDir(user, user.workDir + user.currentDir + parameter + "/") && Directory.Exists((user.workDir + user.currentDir + parameter + "/")))
                {
                    filePathes = Directory.GetFiles(user.workDir + user.currentDir + parameter + "/");
                }
            }
            for (int i = 0; i < filePathes.Length; i++)
            {
                FileInfo fi = new FileInfo(filePathes[i]);
                string fileName = Path.GetFileName(filePathes[i]);
                // File lines start with "-wr-" and put the length in bytes before the date.
                string tempData = "-wr-" + "\t" + Dns.GetHostName() + "\t" + fi.Length.ToString() + " " + format.GetAbbreviatedMonthName(fi.CreationTime.Month) + fi.CreationTime.ToString(" dd yyyy") + "\t" + fileName + Environment.NewLine;
                result += tempData;
            }
            // The transfer type is saved and restored, so listing leaves the client's TYPE setting
            // as it was.
            bool tempIsBinary = user.isBinary;
            user.isBinary = false;
            // The 150 reply goes out before the data connection exists; InitDataSession then
            // blocks until the client connects in passive mode, or connects out in active mode.
            ReplyCommandToUser(user, "150 Opening ASCII data connection");
            InitDataSession(user);
            SendByUserSession(user, result);
            ReplyCommandToUser(user, "226 Transfer complete");
            user.isBinary = tempIsBinary;
        }



        /// <summary>
        /// 处理客户端NLST指令
        /// </summary>
        /// <param name="user"></param>
        /// <param name="filename"></param>
        private void CommandNLST(User user, string filename)
        {
            // An empty argument or "*" lists only file names, one per line, without directories;
            // any other argument sends that file's content just as RETR does.
            if (filename == "" || filename == "*")
            {
                try
                {
                    string msg = "";
                    if (user.isBinary)
                    {
                        msg = "150 Opening BINARY mode data connection for download";
                    }
                    else
                    {
                        msg = "150 Opening ASCII mode data connection for download";
                    }
                    ReplyCommandToUser(user, msg);
                    string[] filePathes = Directory.GetFiles(user.workDir + user.currentDir);
                    string result = string.Empty;
                    for (int i = 0; i < filePathes.Length; i++)
                    {
                        result += Path.GetFileName(filePathes[i]) + Environment.NewLine;
                    }
                    InitDataSession(user);
                    SendByUserSession(user, result);
                    ReplyCommandToUser(user, "226 Transfer complete");
                }
                catch (Exception ee)
                {
                    // Errors in this branch are answered with 451 here, instead of reaching the
                    // 550 handler in UserProcessing.
                    ReplyCommandToUser(user, "451 " + ee.Message);
                }
            }
            else
            {
                string msg = "";
                string path = user.workDir + user.currentDir + filename;
                if (!IsUnderWorkDir(user, path))
                {
                    ReplyCommandToUser(user, "550 File " + filename + " is not available.");
                    return;
                }
                FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                if (user.isBinary)
                {
                    msg = "150 Opening BINARY mode data connection for download";
                }
                else
                {
                    msg = "150 Opening ASCII mode data connection for download";
                }
                ReplyCommandToUser(user, msg);
                // fs is closed by SendFileByUserSession after the transfer, or by this overload if
                // the data connection fails.
                InitDataSession(user, fs);
                SendFileByUserSession(user, fs);
                ReplyCommandToUser(user, "226 Transfer complete");
                if (ReceiveMes != null)
                {
                    ReceiveMes(filename, "发送完成");
                }
            }

        }


        /// <summary>
        ///  处理客户端RETR指令
        /// </summary>
        /// <param name="user"></param>
        /// <param name="filename"></param>
        private void CommandRETR(User user, string filename)
        {
            string msg = "";
            // filename is appended to currentDir, so it names a file relative to the current
            // directory.
            string path = user.workDir + user.currentDir + filename;
            if (!IsUnderWorkDir(user, path))
            {
                ReplyCommandToUser(user, "550 File " + filename + " is not available.");
                return;
            }
            // Opening the file before the 150 reply means an absent file throws first, and the
            // client gets only the 550 from UserProcessing.
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            if (user.isBinary)
            {
                msg = "150 Opening BINARY mode data connection for download";
            }
            else
            {
                msg = "150 Opening ASCII mode data connection for download";
            }
            ReplyCommandToUser(user, msg);

            // InitDataSession closes fs if the data connection cannot be made, and
            // SendFileByUserSession closes it after sending, so every path releases the file.
            InitDataSession(user, fs);
            SendFileByUserSession(user, fs);

            ReplyCommandToUser(user, "226 Transfer complete");
            if (ReceiveMes != null)
            {
                ReceiveMes(filename, "发送完成");
            }
        }

        private void CommandSTOR(User user, string filename)
        {
            string msg = "";
            // The client's filename is not used; the upload always lands as updateFileName in the
            // current directory.
            string path = user.workDir + user.currentDir + updateFileName;
            // FileMode.Create replaces an earlier upload of the same name.
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            if (user.isBinary)
            {
                msg = "150 Opening BINARY mode data connection for upload";
            }
            else
            {
                msg = "150 Opeing ASCII mode data connection for upload";
            }
            ReplyCommandToUser(user, msg);
            InitDataSession(user, fs);
            // Returns when the client closes the data connection, which marks the end of the
            // upload.
            ReadFileByUserSession(user, fs);
            ReplyCommandToUser(user, "226 Transfer complete");
            if (ReceiveMes != null)
            {
                ReceiveMes(updateFileName, "上传完成");
            }
        }



        private void CommandDELE(User user, string filename)
        {
            string msg = "";
            string path = user.workDir + user.currentDir + filename;
            if (!IsUnderWorkDir(user, path))
            {
                ReplyCommandToUser(user, "550 File " + filename + " is not available.");
                return;
            }
            // File.Delete raises no error for a file that does not exist, so 250 is sent in that
            // case too; a nonexistent directory throws and becomes 550.
            File.Delete(path);
            msg = "250 File " + filename + " has been deleted.";
            ReplyCommandToUser(user, msg);
        }

        private static bool IsUnderWorkDir(User user, string path)
        {
            string separator = Path.DirectorySeparatorChar.ToString();
            // "/" is appended because GetFullPath of a bare drive such as "D:" gives that drive's
            // current directory, not its root.
            string root = Path.GetFullPath(user.workDir + "/");
            if (!root.EndsWith(separator))
            {
                root += separator;
            }
            // GetFullPath resolves ".." and mixed separators, so "D:/sub/../x" is judged by where
            // it really points.
            string full = Path.GetFullPath(path);
            if (!full.EndsWith(separator))
            {
                full += separator;
            }
            // Both sides end with a separator, so with root "D:\work\" the path "D:\workx\a" fails
            // while the root itself passes; letter case is ignored.
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        #endregion
        #region  服务器对客户端进行操作的相关方法枚举 

        /// <summary>
        /// 1.正常情况下存在一个工作模式的选择问题，有两种传输模式：

        ///A. 主动模式(PORT)：TcpClient(客户端)→TcpListener(客户端)，TcpListenser(服务器端)，数据由FTP服务器发送到客户端，需要注意的是客户 端在非主动模式下会采用随机端口监听。

        ///B. 被动模式(PASV)：TcpClient(客户端)，TcpListener(服务器端)，数据由客户端发送到FTP服务器。

        ///2.这种方式能有效的解决无公网IP和客户端防火墙的问题，这种传输方式可以在FTP服务端开启被动模式解决，这种情况下服台器将相当于进行了两次连接 ：

        ///A. 第一次用于连接FTP服务器的端口，一般默认为21，当返回“PASV”命令的时候再实例化一个客户端用于传输数据。

        ///Ｂ. 第二次用于传输数据，连接的端口在发送“PASV”命令时由服务器返回。（如：227 Entering Passive Mode （127,0,0,1,195,149).）
        /// </summary>
        /// <param name="user"></param>
        private void CommandPASV(User user)
        {
            string msg = string.Empty;
            // 客户端连来的本机地址
            IPAddress LocalIP = ((IPEndPoint)user.commandSession.tcpClient.Client.LocalEndPoint).Address;
            if (user.dataListener != null)
            {
                // A listener left over from an earlier PASV is stopped before a new one replaces
                // it.
                user.dataListener.Stop();
            }
            Random rdp = new Random();
            int firstDigit, secondDigit, portData;
            for (; ; )
            { //避免端口被占用导致打开失败
                firstDigit = rdp.Next(5, 200);
                secondDigit = rdp.Next(0, 200);
                // The port is the high byte times 256 plus the low byte, so 10 and 20 give 2580.
                // The chosen ranges keep it between 1280 and 51143.
                portData = (firstDigit << 8) | secondDigit;
                try
                {
                    user.dataListener = new TcpListener(LocalIP, portData);
                    user.dataListener.Start();
                }
                catch
                {
                    // Loops until a bind succeeds; there is no retry limit.
                    continue;
                }
                user.isPassive = true;
                string tempMsg = LocalIP.ToString().Replace('.', ',');
                // The address and the two port bytes go out as six comma-separated numbers, which
                // assumes a dotted IPv4 address.
                msg = "227 Entering Passive Mode(" + tempMsg + "," + firstDigit.ToString() + "," + secondDigit.ToString() + ")";
                ReplyCommandToUser(user, msg);
                break;
            }
        }


        /// <summary>是在非被动模式下将客户端的IP地址和端口告诉服务器</summary>
        /// <param name="user"></param>
        /// <param name="portstring"></param>
        private void CommandPORT(User user, string portstring)
        {
            string msg = string.Empty;
            string[] fields = portstring.Split(',');
            string ip = fields[0] + "." + fields[1] + "." + fields[2] + "." + fields[3];
            // The last two fields are the port's high and low bytes, so fields "4,1" give 4 × 256
            // + 1 = 1025. Fewer than six fields, or non-numbers, throw, and the caller answers
            // with 550.
            int dataPort = int.Parse(fields[4]) << 8 | int.Parse(fields[5]);
            // Only stored here; the connection is made later by InitDataSession in active mode.
            user.remoteEndPoint = new IPEndPoint(IPAddress.Parse(ip), dataPort);
            msg = "200 PORT command successful.";
            ReplyCommandToUser(user, msg);
        }

        private void CommandTYPE(User user, string param)
        {
            string msg = "";
            // Only an exact "I" selects binary; "A", "i" and "L 8" all select ASCII.
            if (param == "I")
            {
                user.isBinary = true;
                msg = "200 Type set to I(Binary)";
            }
            else
            {
                user.isBinary = false;
                msg = "200 Type set to A(ASCII)";
            }
            ReplyCommandToUser(user, msg);
        }

        /// <summary>
        /// 初始化数据 Session
        /// </summary>
        /// <param name="user"></param>
        private void InitDataSession(User user)
        {
            // 是被动模式还是非被动模式的处理方法
            TcpClient dataclient = null;
            // isPassive, set by PASV, chooses who connects: passive waits in AcceptTcpClient on
            // the user's dataListener, and active connects out to remoteEndPoint from PORT. With
            // neither command sent, remoteEndPoint is null and Connect throws.
            if (user.isPassive)
            {
                dataclient = user.dataListener.AcceptTcpClient();
            }
            else
            {
                dataclient = new TcpClient();
                dataclient.Connect(user.remoteEndPoint);
            }
            user.dataSession = new UserSession(dataclient);
        }

        /// <summary>
        /// 初始化数据 Session，失败时关闭已打开的文件
        /// </summary>
        private void InitDataSession(User user, FileStream fs)
        {
            try
            {
                // Rethrows unchanged after closing fs, so the caller's 550 handler still sees the
                // original error.
                InitDataSession(user);
            }
            catch
            {
                fs.Close();
                throw;
            }
        }

        /// <summary>
        /// 发送目录清单
        /// </summary>
        /// <param name="user"></param>
        /// <param name="sendString"></param>
        private void SendByUserSession(User user, string sendString)
        {
            try
            {
                // The whole listing is written with one WriteLine, which adds a final line break.
                user.dataSession.streamWriter.WriteLine(sendString);
            }
            finally
            {
                // Closing the data connection is how the client learns the listing is complete.
                user.dataSession.Close();
            }
        }

        /// <summary>
        /// 将字符串通过数据连接发送
        /// </summary>
        /// <param name="user"></param>
        /// <param name="str"></param>
        private void SendFileByString(User user, string str)
        {
            // The text is turned into bytes with Encoding.Default and then sent the same way as a
            // file: in 1 KB chunks for binary, line by line for ASCII.
            MemoryStream memStream = new MemoryStream(Encoding.Default.GetBytes(str));
            try
            {
                if (user.isBinary)
                {
                    byte[] readBuffer = new byte[1024];
                    BinaryReader br = new BinaryReader(memStream);
                    int count = br.Read(readBuffer, 0, readBuffer.Length);
                    while (count > 0)
                    {
                        user.dataSession.binaryWriter.Write(readBuffer, 0, count);
                        user.dataSession.binaryWriter.Flush();
                        count = br.Read(readBuffer, 0, readBuffer.Length);
                    }
                }
                else 
                {
                    StreamReader sr = new StreamReader(memStream);
                    while (sr.Peek() > -1)
                    {
                        user.dataSession.streamWriter.WriteLine(sr.ReadLine());
                    }
                }
            }
            finally
            {
                user.dataSession.Close();
                memStream.Close();
            }
        }

        /// <summary>
        /// 发送文件
        /// </summary>
        /// <param name="user"></param>
        /// <param name="fs"></param>
        private void SendFileByUserSession(User user, FileStream fs)
        {
            try
            {
                if (user.isBinary)
                {
                    // Binary copies raw bytes in 1024-byte chunks, flushing each so nothing waits
                    // in the writer.
                    byte[] readBuffer = new byte[1024];
                    BinaryReader br = new BinaryReader(fs);
                    int count = br.Read(readBuffer, 0, readBuffer.Length);
                    while (count > 0)
                    {
                        user.dataSession.binaryWriter.Write(readBuffer, 0, count);
                        user.dataSession.binaryWriter.Flush();
                        count = br.Read(readBuffer, 0, readBuffer.Length);
                    }
                }
                else
                {
                    // ASCII sends the file line by line, so line endings are rewritten by
                    // WriteLine and the text is re-encoded with the session's Encoding.Default.
                    StreamReader sr = new StreamReader(fs);
                    while (sr.Peek() > -1)
                    {
                        user.dataSession.streamWriter.WriteLine(sr.ReadLine());
                    }
                }
            }
            finally
            {
                // Both closes run even after a failed transfer; closing the data connection tells
                // the client the file has ended.
                user.dataSession.Close();
                fs.Close();
            }

        }

        /// <summary>
        /// 读取客户端所传过来文件
        /// </summary>
        /// <param name="user"></param>
        /// <param name="fs"></param>
        private void ReadFileByUserSession(User user, FileStream fs)
        {
            try
            {
                if (user.isBinary)
                {
                    byte[] readBuffer = new byte[1024];
                    BinaryWriter bw = new BinaryWriter(fs);
                    // Read returns 0 only when the client closes the data connection, which ends
                    // the upload loop.
                    int count = user.dataSession.binaryReader.Read(readBuffer, 0, readBuffer.Length);
                    while (count > 0)
                    {
                        bw.Write(readBuffer, 0, count);
                        bw.Flush();
                        count = user.dataSession.binaryReader.Read(readBuffer, 0, readBuffer.Length);
                    }

                }
                else
                {
                    StreamWriter sw = new StreamWriter(fs);
                    // 读到连接关闭为止：Peek 在网络流上数据暂未到达时也返回 -1
                    string line;
                    while ((line = user.dataSession.streamReader.ReadLine()) != null)
                    {
                        sw.WriteLine(line);
                        sw.Flush();
                    }
                }

            }
            finally
            {
                user.dataSession.Close();
                fs.Close();
            }

        }

        #endregion

    }

    #region   用户连接信息类
    /// <summary>
    /// Per-connection state shared by every handler on one client's thread, never across clients.
    /// </summary>
    class User
    {
        //控制连接的Session
        public UserSession commandSession { set; get; }
        //数据链接Session
        public UserSession dataSession { set; get; }

        //仅仅在PASV（被动模式）下使用
        public TcpListener dataListener { set; get; }
        /// <summary>
        /// The client's data endpoint from PORT, used only while isPassive is false.
        /// </summary>
        public IPEndPoint remoteEndPoint { set; get; }




        //客户名称
        public string userName
        {
            get;
            set;
        }


        //FTP服务器的根目录
        public string workDir
        {
            set; get;
        }


        //表示是否已经登录      
        public int loginOK
        {
            // Values used: 0 waits for USER, 1 waits for PASS, 2 is logged in.
            set;
            get;
        }

        //用于表示当前用户所在的目录，实际上这是工作目录的相对目录
        public string currentDir { set; get; }
        //用于服务器注册是否使用了Binary格式
        public bool isBinary { set; get; }
        //用于表示在数据连接的过程中是否使用了非主动模式
        public bool isPassive { set; get; }
    }
    #endregion



    /// <summary>
    /// UserSession 类定义用户的会话信息
    /// </summary>
    public class UserSession
    {

        /// <summary>
        /// One network stream underlies all four readers and writers, so text and binary access
        /// share the same connection.
        /// </summary>
        private NetworkStream networkStream = null;
        public readonly StreamReader streamReader = null;
        public readonly StreamWriter streamWriter = null;
        public readonly TcpClient tcpClient = null;


        public readonly BinaryReader binaryReader;
        public readonly BinaryWriter binaryWriter;

        public UserSession(TcpClient client)
        {
            this.tcpClient = client;
            this.networkStream = client.GetStream();
            this.streamReader = new StreamReader(networkStream, Encoding.Default);
            this.streamWriter = new StreamWriter(networkStream, Encoding.Default);
            // AutoFlush makes each WriteLine of a reply reach the client at once.
            this.streamWriter.AutoFlush = true;
            this.binaryReader = new BinaryReader(networkStream, Encoding.Default);
            this.binaryWriter = new BinaryWriter(networkStream, Encoding.Default);
        }

        //关闭用户信息
        public void Close()
        {
            // Shuts down both directions before closing, so the peer sees the connection end.
            tcpClient.Client.Shutdown(SocketShutdown.Both);
            tcpClient.Client.Close();
            tcpClient.Close();
        }
    }

}
