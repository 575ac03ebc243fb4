/*
 * Holds the account-creation and login messages exchanged with the server. Each class derives from
 * Message, sets its own msgID in the constructor, and keeps its payload in private fields tagged
 * with FieldOrder numbers. Properties expose those fields and store and return values unchanged.
 * The C2S classes carry what the client fills in, such as role ID, password, client version and
 * platform strings. The S2C classes carry a one-byte Result whose codes are listed beside the
 * field. Since no property checks its input, any emptiness or range checks belong to the code that
 * fills or reads these messages.
 */
namespace GameNetwork
{
    /// <summary>
    /// Request with msgID 150. Every string field starts as string.Empty, so a field the caller
    /// never sets is still a non-null empty string.
    /// </summary>
    public class C2S_Request_Create_Account : Message
    {
        public C2S_Request_Create_Account()
        {
            // msgID is set here rather than by the caller, so each new instance already carries
            // its identifier.
            msgID = 150;
        }

        /**
		 *用户ID
		*/
        [FieldOrder(10)]
        private uint roleID;
        /**
         *密码
        */
        [FieldOrder(11)]
        private string password = string.Empty;
        /**
         *昵称
        */
        [FieldOrder(12)]
        private string nickName = string.Empty;
        /**
         *性别
        */
        [FieldOrder(13)]
        private byte gender;
        /**
         *客户端版本号
        */
        [FieldOrder(14)]
        private string clientVersion = string.Empty;
        /**
         *物理地址
        */
        [FieldOrder(15)]
        private string physicAddress = string.Empty;
        /**
         *校验码
        */
        [FieldOrder(16)]
        private string md5Code = string.Empty;
        /**
         *平台
        */
        [FieldOrder(17)]
        private string site = string.Empty;
        /**
         *子平台
        */
        [FieldOrder(18)]
        private string channel = string.Empty;
        /**
         *UUID
        */
        [FieldOrder(19)]
        private string site_channel_uuid = string.Empty;
        /**
         *头像地址
        */
        [FieldOrder(19)]
        private string headUrl = string.Empty;

        /// <summary>  
        /// 用户ID  
        /// </summary>
        public uint RoleID
        {
            get { return roleID; }
            // RoleID is a uint, so any value from 0 to 4294967295 is accepted as is.
            set { roleID = value; }
        }
        /// <summary>  
        /// 密码  
        /// </summary> 
        public string Password
        {
            get { return password; }
            // The password is stored exactly as given; nothing here hashes or trims it.
            set { password = value; }
        }
        /// <summary>  
        /// 昵称  
        /// </summary> 
        public string NickName
        {
            get { return nickName; }
            set { nickName = value; }
        }
        /// <summary>  
        /// 性别  
        /// </summary> 
        public byte Gender
        {
            get { return gender; }
            // Gender is a byte; this class does not define what each value means.
            set { gender = value; }
        }
        /// <summary>  
        /// 客户端版本号  
        /// </summary> 
        public string ClientVersion
        {
            get { return clientVersion; }
            set { clientVersion = value; }
        }
        /// <summary>  
        /// 物理地址  
        /// </summary> 
        public string PhysicAddress
        {
            get { return physicAddress; }
            set { physicAddress = value; }
        }
        /// <summary>  
        /// 校验码  
        /// </summary> 
        public string Md5Code
        {
            get { return md5Code; }
            // Md5Code only holds the string it is given; this class never computes or checks a
            // checksum.
            set { md5Code = value; }
        }
        /// <summary>  
        /// 平台  
        /// </summary> 
        public string Site
        {
            get { return site; }
            set { site = value; }
        }
        /// <summary>  
        /// 子平台  
        /// </summary> 
        public string Channel
        {
            get { return channel; }
            set { channel = value; }
        }
        /// <summary>  
        /// UUID  
        /// </summary> 
        public string SiteChannelUuid
        {
            get { return site_channel_uuid; }
            // SiteChannelUuid is the public name for the site_channel_uuid field.
            set { site_channel_uuid = value; }
        }
        /// <summary>  
        /// 头像地址  
        /// </summary> 
        public string HeadUrl
        {
            get { return headUrl; }
            // Assigning null here replaces the string.Empty default, so readers cannot count on a
            // non-null value once the setter has run.
            set { headUrl = value; }
        }
    }

    /// <summary>
    /// Reply with msgID 155 for account creation; it carries only the Result byte.
    /// </summary>
    public class S2C_Response_Create_Account : Message
    {
        public S2C_Response_Create_Account()
        {
            msgID = 155;
        }

        /**
		 *错误码
		 *0:成功
		 *1:用户名为空
		 *2:昵称为空
		 *3:密码为空
		 *4:用户名已经使用
		 *5:已经创建了一个角色
		*/
        [FieldOrder(10)]
        private byte result;

        /// <summary>  
        /// 错误码 
        ///0:成功 
        ///1:用户名为空 
        ///2:昵称为空 
        ///3:密码为空 
        ///4:用户名已经使用 
        ///5:已经创建了一个角色
        /// </summary>
        public byte Result
        {
            get { return result; }
            // Result is a plain byte, so codes outside the listed 0 to 5 are stored and returned
            // unchanged.
            set { result = value; }
        }
    }

    /// <summary>
    /// Login request with msgID 200. Unlike the creation request it has no nickname, gender or
    /// avatar fields, but it adds RequestInfoBit.
    /// </summary>
    public class C2S_Request_Login : Message
    {
        public C2S_Request_Login()
        {
            msgID = 200;
        }

        /**
		 *用户ID
		*/
        [FieldOrder(10)]
        private uint roleID;
        /**
         *用户密码
        */
        [FieldOrder(11)]
        private string password = string.Empty;
        /**
         *客户端版本号
        */
        [FieldOrder(12)]
        private string clientVersion = string.Empty;
        /**
         *请求功能位
        */
        [FieldOrder(13)]
        private ushort requestInfoBit;
        /**
         *物理地址
        */
        [FieldOrder(14)]
        private string physicAddress = string.Empty;
        /**
         *校验码
        */
        [FieldOrder(15)]
        private string md5Code = string.Empty;
        /**
         *平台
        */
        [FieldOrder(16)]
        private string site = string.Empty;
        /**
         *子平台
        */
        [FieldOrder(17)]
        private string channel = string.Empty;
        /**
         *UUID
        */
        [FieldOrder(18)]
        private string site_channel_uuid = string.Empty;

        /// <summary>  
        /// 用户ID  
        /// </summary>
        public uint RoleID
        {
            get { return roleID; }
            set { roleID = value; }
        }
        /// <summary>  
        /// 用户密码  
        /// </summary> 
        public string Password
        {
            get { return password; }
            set { password = value; }
        }
        /// <summary>  
        /// 客户端版本号  
        /// </summary> 
        public string ClientVersion
        {
            get { return clientVersion; }
            set { clientVersion = value; }
        }
        /// <summary>  
        /// 请求功能位  
        /// </summary> 
        public ushort RequestInfoBit
        {
            get { return requestInfoBit; }
            // RequestInfoBit is a 16-bit value stored unchanged; this file defines no meaning for
            // its bits.
            set { requestInfoBit = value; }
        }
        /// <summary>  
        /// 物理地址  
        /// </summary> 
        public string PhysicAddress
        {
            get { return physicAddress; }
            set { physicAddress = value; }
        }
        /// <summary>  
        /// 校验码  
        /// </summary> 
        public string Md5Code
        {
            get { return md5Code; }
            set { md5Code = value; }
        }
        /// <summary>  
        /// 平台  
        /// </summary> 
        public string Site
        {
            get { return site; }
            set { site = value; }
        }
        /// <summary>  
        /// 子平台  
        /// </summary> 
        public string Channel
        {
            get { return channel; }
            set { channel = value; }
        }
        /// <summary>  
        /// UUID  
        /// </summary> 
        public string SiteChannelUuid
        {
            get { return site_channel_uuid; }
            set { site_channel_uuid = value; }
        }
    }

    /// <summary>
    /// Login reply with msgID 301, carrying the Result code and a role ID.
    /// </summary>
    public class S2C_Response_Login : Message
    {
        public S2C_Response_Login()
        {
            msgID = 301;
        }

        /**
		 *错误码
		 *0:成功
		 *1:用户密码错误
		 *2:用户被禁用
		 *3:已经登录
		 *4:服务器临时维护
		*/
        [FieldOrder(10)]
        private byte result;
        /**
         *角色ID
        */
        [FieldOrder(11)]
        private byte roldID;

        /// <summary>  
        /// 错误码 
        ///0:成功 
        ///1:用户密码错误 
        ///2:用户被禁用 
        ///3:已经登录 
        ///4:服务器临时维护
        /// </summary>
        public byte Result
        {
            get { return result; }
            // Result codes 0 to 4 are listed above; any other byte value passes through unchanged.
            set { result = value; }
        }
        /// <summary>  
        /// 角色ID  
        /// </summary> 
        public byte RoldID
        {
            get { return roldID; }
            // RoldID is stored as a single byte and returned unchanged.
            set { roldID = value; }
        }
    }
}
