/// <summary>
/// Declares the option sets shared by the networking and screenshare code: authentication modes,
/// connection states, custom authentication providers, disconnect causes, cloud regions as plain
/// codes and as bit flags, encryption modes and their parameter keys, and room property apply
/// modes. These types hold no state and run no logic; other code compares, stores or sends their
/// values, so changing a number changes what those stored or sent values mean. A member with no
/// explicit value takes the previous value plus one, and the first member starts at zero.
/// </summary>
public enum AuthModeOption
{
    /// <summary>
    /// These take 0, 1 and 2 by declaration order, so reordering them changes their values.
    /// </summary>
    Auth,
    AuthOnce,
    AuthOnceWss,
}

/// <summary>
/// Connection state - use it to check if the client is conntected and the game server can be used.
/// </summary>
public enum ConnectionState
{
    /// <summary>
    /// Values run from 0 to 4 in declaration order; adding a member anywhere but the end renumbers
    /// every member after it.
    /// </summary>
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication
}

/// <summary>Options for optional custom authentication services.</summary>
public enum CustomAuthenticationType : byte
{
    /// <summary>Use a custom authentification service. Currently the only implemented option.</summary>
    Custom = 0,


    /// <summary>Authenticates users by their Steam Account. Set auth values accordingly!</summary>
    /// <remarks>
    /// Use the Steam SDK to get a user's websession ticket. Set this value with SetAuthPostData() and it gets sent
    /// to Photon which will verify the ticket with the Steam Web API. If the ticket is valid, the own Steam ID is
    /// set as userID which is different from standard PUN!
    /// For this, check Photon's Dashboard and make sure the authentication service is setup.
    /// If you use the AuthValues class, simply set the parameters and the type.
    /// </remarks>
    Steam = 1,


    /// <summary>Authenticates users by their Facebook Account. Set appropriate auth values!</summary>
    Facebook = 2,

    /// <summary>
    /// These continue the explicit numbering at 3, 4 and 5. Every member must fit the byte base
    /// type, which is why the disabling value below is byte.MaxValue, 255.
    /// </summary>
    Oculus = 3,
    PlayStation = 4,
    Xbox = 5,

    /// <summary>Disables custom authentification. Same as not setting a value.</summary>
    None = byte.MaxValue
}

/// <summary>
/// Summarizes the cause for a disconnect. Used in: OnConnectionFail and OnFailedToConnectToPhoton.
/// </summary>
public enum DisconnectCause
{
    /// <summary>OnConnectionFail only.</summary>
    DisconnectByServerUserLimit = 1042,

    /// <summary>OnConnectionFail only.</summary>
    ExceptionOnConnect = 1023,

    /// <summary>OnConnectionFail only.</summary>
    DisconnectByServerTimeout = 1041,

    /// <summary>OnConnectionFail only.</summary>
    DisconnectByServerLogic = 1043,

    /// <summary>OnConnectionFail only.</summary>
    Exception = 1026,

    /// <summary>OnFailedToConnectToPhoton only.</summary>
    InvalidAuthentication = 32767,

    /// <summary>OnFailedToConnectToPhoton only.</summary>
    MaxCcuReached = 32757,

    /// <summary>OnFailedToConnectToPhoton only.</summary>
    InvalidRegion = 32756,

    /// <summary>OnFailedToConnectToPhoton only.</summary>
    SecurityExceptionOnConnect = 1022,

    /// <summary>OnConnectionFail only.</summary>
    DisconnectByClientTimeout = 1040,

    /// <summary>OnConnectionFail only.</summary>
    InternalReceiveException = 1039,

    /// <summary>OnFailedToConnectToPhoton.</summary>
    AuthenticationTicketExpired = 32753,
}


public enum CloudRegionCode
{
    /// <summary>Europe, hosted in Netherlands.</summary>
    eu,

    /// <summary>United States, hosted in Washington D.C.</summary>
    us,

    /// <summary>Asia, hosted in Singapore.</summary>
    asia,

    /// <summary>Japan, hosted in Tokyo.</summary>
    jp,

    /// <summary>Australia, hosted in Melbourne.</summary>
    au = 5,

    /// <summary>US West, hosted in San Jose, CA</summary>
    usw,

    /// <summary>South America, hosted in Sao Paulo</summary>
    sa,

    /// <summary>Canada, Montreal but replicated in Toronto</summary>
    cae,

    /// <summary>South Korea, hosted in Korea</summary>
    kr,

    /// <summary>India, hosted in Mumbai</summary>
    @in,

    /// <summary>When the client uses a ConnectToBestRegion-connect method, the best region is stored in the Name Server. The client gets this value fetched upon connect.<br/>
    /// To connect to a specific region, use PhotonNetwork.ConnectToRegion and we'll ignore this value.</summary>
    none = 4
}


/// <summary>
/// Defines possible settings for cloud regions in the PhotonServerSettings.
/// This enum can be entered as list, which makes it ideal as flags - as each region code has it's bitflag value.
/// </summary>
[System.FlagsAttribute]
public enum CloudRegionFlag
{
    /// <summary>Europe, hosted in Netherlands.</summary>
    eu = 1 << 0,
    /// <summary>United States, hosted in Washington D.C.</summary>
    us = 1 << 1,
    /// <summary>Asia, hosted in Singapore.</summary>
    asia = 1 << 2,
    /// <summary>Japan, hosted in Tokyo.</summary>
    jp = 1 << 3,
    /// <summary>Australia, hosted in Melbourne.</summary>
    au = 1 << 4,
    /// <summary>US West, hosted in San Jose, CA</summary>
    usw = 1 << 5,
    /// <summary>South America, hosted in Sao Paulo</summary>
    sa = 1 << 6,
    /// <summary>Canada, Montreal but replicated in Toronto</summary>
    cae = 1 << 7,
    /// <summary>South Korea, hosted in Korea</summary>
    kr = 1 << 8,
    /// <summary>India, hosted in Mumbai</summary>
    @in = 1 << 9
}

/// <summary>Options for networking-mode of our LoadBalancingClient/PUN.</summary>
/// <remarks>
/// PhotonPeer.NetworkSimulationSettings can set up network simulation.
/// 
/// In UDP this overhead equals ~30 (without encryption) and ~60 (with encryption).
/// 
/// See: https://doc.photonengine.com/en-us/realtime/current/reference/encryption
/// </remarks>
public enum EncryptionMode
{
    /// <summary>Encrypts only the messagess (payload). Datagram integrity is verified using HMAC-SHA256 (renewed for each datagram).</summary>
    /// <remarks>Based on a pre-shared secret.</remarks>
    PayloadEncryption,

    /// <summary>Encrypts each datagram fully. In UDP, this is overhead can be an issue with MTU and Fragmentation.</summary>
    /// <remarks>Based on a pre-shared secret.</remarks>
    DatagramEncryption = 10, // note: used internally with a value of 10 for 0b0000 1010
}

/// <summary>
/// Byte keys 0, 1 and 2 for the encryption mode and the two secrets. Because they are const, their
/// values are compiled into every caller that uses them.
/// </summary>
public static class EncryptionDataParameters
{
    public const byte Mode = 0;
    public const byte Secret1 = 1;
    public const byte Secret2 = 2;
}

/// <summary>
/// Used in OpSetPropertyOfRoom.
/// </summary>
public enum APPLY_TYPE { ALL, SINGLE, ROOM }
