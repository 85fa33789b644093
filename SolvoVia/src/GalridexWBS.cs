/*
 * Wraps a remote banking web service in synchronous RestSharp calls, one public method per
 * endpoint, each built on the base address in Wbs_URL. Most methods first call GetToken, which
 * reuses the JWT in TokenWBS while it still has at least ten minutes left and otherwise asks
 * Galridex_GetToken to log in with the stored service credentials. The bearer token then goes into
 * an Authorization header on a POST whose query string carries the caller's user name, MD5
 * password hash, device hash and the operation's own arguments. Replies arrive as a
 * GalridexWBSReturn envelope; on HTTP 200 with issuccess set, its result member is converted or
 * re-parsed into the method's return type. Otherwise most methods return a preset value (an empty
 * object or list, false, zero, -1, an empty string, or null for the stream reports), while
 * exceptions from parsing or the network reach the caller.
 */
using DNTPersianUtils.Core;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IdentityModel.Tokens.Jwt;

namespace SolvoVia
{
    /// <summary>
    /// Keeps the service credentials, base address and an optional cached token in public fields.
    /// Each call builds its own RestClient and request, so nothing else carries over between calls.
    /// Because every call blocks on client.Execute, calling these methods from a UI thread stalls
    /// that thread for the whole round trip.
    /// </summary>
    public class GalridexWBS
    {
        /// <summary>
        /// Sent with Wbs_Password only in the JSON body of the authenticate call. The per-user
        /// methods instead put the caller's own UserName and Md5Password in each query string.
        /// </summary>
        public String Wbs_Username;
        public String Wbs_Password;
        /// <summary>
        /// Prefixed to every endpoint path. The paths start with a slash, so this value should end
        /// without one or the address gets a doubled separator.
        /// </summary>
        public string Wbs_URL;

        /// <summary>
        /// JWT that GetToken inspects before it contacts the authenticate endpoint. The class's
        /// methods read it but do not assign it, so a token is reused only when a caller has stored
        /// one here.
        /// </summary>
        public String TokenWBS;

        public AuthenticateResponse authenticateResponse = new AuthenticateResponse();


        /// <summary>
        /// Only stores the three values and sends no request. Wrong credentials or an unreachable
        /// address therefore surface on the first method call, not here.
        /// </summary>
        public GalridexWBS(string _Wbs_Username, string _Wbs_Password, string _Wbs_URL)
        {
            Wbs_Username = _Wbs_Username;
            Wbs_Password = _Wbs_Password;
            Wbs_URL = _Wbs_URL;
        }

        /// <summary>
        /// Asks the service whether the device hash is registered, and sends no bearer token. False
        /// comes back for a negative answer and also for a non-200 status or issuccess false, so a
        /// false result cannot tell those cases apart. The hash is appended to the query without
        /// escaping.
        /// </summary>
        public bool CheckMobileLRegistered(string DeviceHashID)
        {
            bool result = false;

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            var client = new RestClient(Wbs_URL + "/Galridex/CheckMobileLRegistered?DeviceHashID=" + DeviceHashID);
            // RestSharp passes this value to the underlying request as its timeout, and -1 there
            // means no limit. The call waits until the server answers or the connection fails, and
            // every method below uses the same setting.
            client.Timeout = -1;
            var request = new RestRequest(Method.POST);


            IRestResponse response = client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // The envelope is read only on HTTP 200. A 200 body that is not valid JSON throws
                // from DeserializeObject. An empty body deserializes to null, so the issuccess
                // read on the next line then throws NullReferenceException; the same holds for
                // every envelope read below.
                CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                if (CardSerial.issuccess)
                {
                    // Convert.ToBoolean on the boxed value accepts a JSON boolean, a number (any
                    // nonzero value gives true) or the text True/False in any letter case. For
                    // example, a result of 1 yields true, while a string such as "yes" throws
                    // FormatException.
                    result = System.Convert.ToBoolean(CardSerial.result);
                    return result;
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }




        /// <summary>
        /// Returns a bearer token for the service, preferring the cached TokenWBS. The cached token
        /// is only decoded to read its expiry; its signature is not checked. If it expires within
        /// ten minutes, or nothing is cached, a new token is requested with the given device hash.
        /// The new token is returned but is not stored back in TokenWBS, so later calls request
        /// another one unless the caller saves it.
        /// </summary>
        public AuthenticateResponse GetToken(string DeviceHashID)
        {
            AuthenticateResponse result = new AuthenticateResponse();
            result.Success = false;
            if (!string.IsNullOrEmpty(TokenWBS))
            {
                var jwtHandler = new JwtSecurityTokenHandler();
                // ReadToken throws ArgumentException when TokenWBS is not well-formed JWT text,
                // and that exception reaches whichever service method called GetToken.
                var jwtTokenHandler = jwtHandler.ReadToken(TokenWBS) as JwtSecurityToken;
                // ValidTo is in UTC, like DateTime.UtcNow. A token expiring in 5 minutes fails the
                // check, because now+5 is earlier than now+10, so a fresh one is fetched. A token
                // expiring in 30 minutes passes and is returned as is.
                if (jwtTokenHandler.ValidTo < DateTime.UtcNow.AddMinutes(10))
                {
                    result = Galridex_GetToken(DeviceHashID);
                }
                else
                {
                    result.Success = true;
                    result.Token = TokenWBS;
                }
            }
            else
            {
                result = Galridex_GetToken(DeviceHashID);
            }
            return result;
        }

        /// <summary>
        /// Logs in to the authenticate endpoint and returns the server's AuthenticateResponse. The
        /// JSON body holds Wbs_Username, Wbs_Password and the device hash. For any status other
        /// than 200 it returns a new AuthenticateResponse with Success left at its default, and
        /// every caller treats that as failure because it tests Success == true.
        /// </summary>
        public AuthenticateResponse Galridex_GetToken(string DeviceHashID)
        {
            AuthenticateResponse result = new AuthenticateResponse();

            AuthenticateRequest _AuthenticateRequest = new AuthenticateRequest();

            var client = new RestClient(Wbs_URL + "/Galridex/authenticate");
            client.Timeout = -1;
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/json");

            _AuthenticateRequest.Username = Wbs_Username;
            _AuthenticateRequest.Password = Wbs_Password;
            _AuthenticateRequest.DeviceHashID = DeviceHashID;
            var json = JsonConvert.SerializeObject(_AuthenticateRequest);

            // With ParameterType.RequestBody, the serialized JSON is sent as the raw request body
            // under the application/json type. The Content-Type header added above names the same
            // type.
            request.AddParameter("application/json", json, ParameterType.RequestBody);
            IRestResponse response = client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                result = JsonConvert.DeserializeObject<AuthenticateResponse>(response.Content);
            }

            return result;
        }


        /// <summary>
        /// Sends the account ID and amount to the CheckMaxHesabToCardTransferForToday endpoint and
        /// returns the boolean the service reports. False also comes back when no token is
        /// obtained, the status is not 200 or issuccess is false, so a false result does not prove
        /// the service answered.
        /// </summary>
        public bool ZalvotoNovinCardCheckMaxHesabToCardTransferForToday(
            string UserName,
            string Md5Password,
            string DeviceHashID,
            long HesabID,
            long price)
        {
            bool result = false;

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            // GetToken may make its own HTTP call to the authenticate endpoint before the request
            // below. If Success is not true, the request is skipped and the preset false is
            // returned.
            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                // The user name, password hash and device hash go into the query exactly as given.
                // They must not contain characters with meaning in a query string, such as &, = or
                // #, or the server will read different parameters.
                var client = new RestClient(string.Format(@"{0}/GalridexZalvotoNovinCardController/CheckMaxHesabToCardTransferForToday?UserName={1}&Md5Password={2}&DeviceHashID={3}&HesabID={4}&price={5}", Wbs_URL, UserName, Md5Password, DeviceHashID, HesabID, price));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // The boxed result is turned into text before parsing, so it must read
                        // True or False in some letter case. A JSON boolean becomes "True" and
                        // parses, while a numeric 1 becomes "1" and throws FormatException.
                        result = System.Convert.ToBoolean(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }


        /// <summary>
        /// Requests a TransferToken for a card operation, sending source ID and type, amount, card
        /// number, gateway flag, gateway code and token type code in the query. An empty
        /// TransferToken comes back on every failure path, so callers must check its contents
        /// rather than expect null.
        /// </summary>
        public TransferToken ZalvotoNovinCard_GetTransferToken(
          string UserName,
          string Md5Password,
          string DeviceHashID,
          string SourceID,
          Int16 SourceType,
          long Price,
          string CardNumber,
          bool FromIPG,
          string IPGCode,
          string TokenTypeCode,
          string Description = "")
        {
            TransferToken transferToken = new TransferToken();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                // FromIPG is formatted as True or False and SourceType as a plain number. Only
                // Description is escaped. Null is mapped to an empty string first because
                // Uri.EscapeDataString throws ArgumentNullException on null.
                var client = new RestClient(string.Format(@"{0}/GalridexZalvotoNovinCardController/GetTransferToken?UserName={1}&Md5Password={2}&DeviceHashID={3}&SourceID={4}&SourceType={5}&Price={6}&CardNumber={7}&FromIPG={8}&IPGCode={9}&TokenTypeCode={10}&Description={11}", Wbs_URL, UserName, Md5Password, DeviceHashID, SourceID, SourceType, Price, CardNumber, FromIPG, IPGCode, TokenTypeCode, Uri.EscapeDataString(Description ?? string.Empty)));


                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // When the envelope's result is a JSON object, Json.NET holds it as a
                        // JObject, and its ToString produces JSON text that is parsed again into
                        // the target type. The object- and list-returning methods below use the
                        // same two-step pattern.
                        transferToken = JsonConvert.DeserializeObject<TransferToken>(CardSerial.result.ToString());
                        return transferToken;
                    }
                    else
                    {
                        return transferToken;
                    }
                }
                else
                {
                    return transferToken;
                }
            }
            else
            {
                return transferToken;
            }
        }

        /// <summary>
        /// Looks up card data for CardNumber and price at the ZalvotoNovin_CardOwner endpoint and
        /// returns it as ZalvotoNovin_BankCardInfo. A default instance comes back when the token,
        /// the status or the issuccess check fails.
        /// </summary>
        public ZalvotoNovin_BankCardInfo ZalvotoNovinCard_CardOwner(string UserName, string Md5Password, string DeviceHashID, string CardNumber, long price)
        {
            ZalvotoNovin_BankCardInfo _BankCardInfo = new ZalvotoNovin_BankCardInfo();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(@"{0}/GalridexZalvotoNovinCardController/ZalvotoNovin_CardOwner?UserName={1}&Md5Password={2}&DeviceHashID={3}&CardNumber={4}&price={5}", Wbs_URL, UserName, Md5Password, DeviceHashID, CardNumber, price));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // If issuccess is true but result is null, calling ToString throws
                        // NullReferenceException. The same applies to every method below that
                        // calls ToString on the envelope's result.
                        _BankCardInfo = JsonConvert.DeserializeObject<ZalvotoNovin_BankCardInfo>(CardSerial.result.ToString());
                        return _BankCardInfo;
                    }
                    else
                    {
                        return _BankCardInfo;
                    }
                }
                else
                {
                    return _BankCardInfo;
                }
            }
            else
            {
                return _BankCardInfo;
            }
        }


        /// <summary>
        /// Sends an account-to-card transfer and returns the long the service puts in result. The
        /// arguments are source account type and ID, amount, destination card, description, request
        /// code and token. -1 marks every failure path, and the optional DestinationName, Charge
        /// and CustomerCode are sent with their defaults when the caller omits them.
        /// </summary>
        public long ZalvotoNovinCard_CardTransferFromHesab(
            string UserName,
            string Md5Password,
            string DeviceHashID,
            Int16 HesabType_Source,
            long HesabID_Source,
            long Price,
            string CardNumber,
            string Description,
            string RequestCode,
            string Token,
            string DestinationName = "",
            Int32 Charge = 0,
            long CustomerCode = 0)
        {
            long result = -1;


            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {
                // Description and DestinationName are escaped after null is mapped to empty. The
                // card number, request code and token are inserted as given, so they must contain
                // no query delimiters.
                var client = new RestClient(String.Format(@"{0}/GalridexZalvotoNovinCardController/CardTransferFromHesab?UserName={1}&Md5Password={2}&DeviceHashID={3}&CardNumber={4}&HesabType_Source={5}&HesabID_Source={6}&Price={7}&Description={8}&RequestCode={9}&Token={10}&DestinationName={11}&Charge={12}&CustomerCode={13}", Wbs_URL, UserName, Md5Password, DeviceHashID, CardNumber, HesabType_Source, HesabID_Source, Price, Uri.EscapeDataString(Description ?? string.Empty), RequestCode, Token, Uri.EscapeDataString(DestinationName ?? string.Empty), Charge, CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // A JSON integer arrives as a boxed long, so ToString gives its digits and
                        // long.Parse reads them back; for example, a result of 98765 returns
                        // 98765. A decimal such as 12.5 or non-numeric text throws
                        // FormatException.
                        result = long.Parse(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }


        /// <summary>
        /// Posts the MobileTransferReception as a JSON body, with the user's credentials in the
        /// query string, and returns the raw response bytes as a stream. Null signals that no token
        /// was obtained or the status was not 200. The bytes are not inspected, so the caller must
        /// know the report's format.
        /// </summary>
        public Stream ZalvotoNovin_Report_Hesab_To_CardTransfer(
           string UserName,
           string Md5Password,
           string DeviceHashID,
           MobileTransferReception mobileReception )
        {
            Customer retCustomer = new Customer();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/GalridexZalvotoNovinCardController/Report_Hesab_To_Card_Transfer?UserName={0}&Md5Password={1}&DeviceHashID={2}", UserName, Md5Password, DeviceHashID));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");

                var json = JsonConvert.SerializeObject(mobileReception);

                request.AddParameter("application/json", json, ParameterType.RequestBody);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // MemoryStream over a byte array starts at position 0 and cannot grow. The
                    // caller owns the stream and is responsible for disposing it.
                    MemoryStream ms = new MemoryStream(response.RawBytes);
                    return ms;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Fetches the latest app version number without a bearer token. The body is parsed
        /// whatever the status code, and no exception is caught.
        /// </summary>
        public double GetMobileLastVersion()
        {
            var client = new RestClient(Wbs_URL + "/Galridex/GetMobileLastVersion");
            client.Timeout = -1;
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/json");


            IRestResponse response = client.Execute(request);


            // The invariant culture is used, so a body of 2.5 gives 2.5 whatever the device's
            // locale. A null body gives 0, while an empty or non-numeric body throws
            // FormatException.
            double ApplicationVersion = System.Convert.ToDouble(response.Content, CultureInfo.InvariantCulture);

            return ApplicationVersion;

        }

        /// <summary>
        /// Fetches the message text for the given app version without a bearer token. Any
        /// exception, including a network failure or a null body, is caught and turned into an
        /// empty string. APPVersion is appended unescaped.
        /// </summary>
        public string GetMesageInfo(string APPVersion)
        {
            try
            {
                var client = new RestClient(Wbs_URL + "/Galridex/GetMesageInfo?APPVersion=" + APPVersion);
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                IRestResponse response = client.Execute(request);


                // Double quotes become spaces and the ends are trimmed, so a JSON string body such
                // as "Hi" in quotes comes back as Hi. Quotes inside the text also become spaces
                // and are not trimmed. JSON escape sequences such as \n are left as literal
                // backslash text because the body is not JSON-decoded.
                string MessageVersion = System.Convert.ToString(response.Content).Replace('"', ' ').Trim(); ;

                return MessageVersion;
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }



        /// <summary>
        /// Fetches the app settings list used before login, without a bearer token. Any exception
        /// yields the empty list created up front, so callers cannot tell a failed call from an
        /// empty menu.
        /// </summary>
        public List<AppSetting> MobileMenuBeforLogin()
        {
            List<AppSetting> _AppSetting = new List<AppSetting>();
            try
            {
                var client = new RestClient(Wbs_URL + "/Galridex/MobileMenuBeforLogin");
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                IRestResponse response = client.Execute(request);


                // A null Content makes ToString throw and ends in the catch. A body of JSON null
                // deserializes to null, which is returned as is, so callers may still receive
                // null.
                _AppSetting = JsonConvert.DeserializeObject<List<AppSetting>>(response.Content.ToString());

                return _AppSetting;
            }
            catch (Exception ex)
            {
                return _AppSetting;
            }


        }



        /// <summary>
        /// Posts a registration request as JSON without a bearer token. IsSuccess is preset to
        /// false, and on a 200 reply the server's object replaces the preset one wholesale, with
        /// whatever IsSuccess it carries.
        /// </summary>
        public MobileRegisterationResponse Galridex_MobileRegisterRequest(MobileRegisterationRequest registerationRequest)
        {
            MobileRegisterationResponse registerationResponse = new MobileRegisterationResponse();
            registerationResponse.IsSuccess = false;

            var client = new RestClient(Wbs_URL + "/Galridex/Register/MobileRegisterRequest");
            client.Timeout = -1;
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/json");

            var json = JsonConvert.SerializeObject(registerationRequest);

            request.AddParameter("application/json", json, ParameterType.RequestBody);
            IRestResponse response = client.Execute(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                registerationResponse = JsonConvert.DeserializeObject<MobileRegisterationResponse>(response.Content);
            }
            return registerationResponse;
        }

        /// <summary>
        /// Confirms a registration by sending the request ID, token and device hash as query
        /// values, without a bearer token. It uses the same IsSuccess-false default as
        /// Galridex_MobileRegisterRequest.
        /// </summary>
        public MobileRegisterationResponse Galridex_MobileRegisterCheckToken(string RequestID, string Token, string DeviceHashID)
        {
            MobileRegisterationResponse registerationResponse = new MobileRegisterationResponse();
            registerationResponse.IsSuccess = false;

            // None of the three values is escaped. A token containing + or & would be read
            // differently by the server.
            string Params = string.Format("RequestID={0}&Token={1}&DeviceHashID={2}", RequestID, Token, DeviceHashID);

            var client = new RestClient(Wbs_URL + "/Galridex/Register/MobileRegisterCheckToken?" + Params);
            client.Timeout = -1;
            var request = new RestRequest(Method.POST);
            IRestResponse response = client.Execute(request);

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                registerationResponse = JsonConvert.DeserializeObject<MobileRegisterationResponse>(response.Content);
            }
            return registerationResponse;
        }

        /// <summary>
        /// Authenticates an app user with user name, MD5 password hash, device hash and app
        /// version, after first getting the service token. Unlike the other authenticated methods,
        /// it returns null when the service token cannot be obtained. Once a request is sent, it
        /// returns either the server's AuthenticateResponse or an empty one for a non-200 status,
        /// so callers must handle both null and empty.
        /// </summary>
        public AuthenticateResponse MobileAuthentication(string username, string MD5password, string DeviceHashID, string AppVersion)
        {
            AuthenticateResponse response = null;

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                // The address is built by concatenation with no escaping. Each value must
                // therefore be free of &, =, # and spaces to arrive as the intended parameter.
                var client = new RestClient(Wbs_URL + "/Galridex/MobileAuthenticate?UserName=" + username + "&Md5Password=" + MD5password + "&DeviceHashID=" + DeviceHashID + "&AppVersion=" + AppVersion);
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);
                IRestResponse resp = client.Execute(request);

                response = new AuthenticateResponse();
                if (resp.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    response = JsonConvert.DeserializeObject<AuthenticateResponse>(resp.Content);
                }
            }
            return response;
        }

        /// <summary>
        /// Downloads a customer's image and returns its decoded bytes as a MemoryStream. The
        /// service sends the image as base64 text inside the envelope. Null comes back when the
        /// token, the status or the issuccess check fails.
        /// </summary>
        public MemoryStream GetPersonImage(string UserName, string Md5Password, string DeviceHashID, long CustomerCode)
        {

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/Galridex/GetPersonImage?UserName={0}&Md5Password={1}&DeviceHashID={2}&CustomerCode={3}", UserName, Md5Password, DeviceHashID, CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // The inner object is parsed as FileContent and only its fileContents
                        // member is kept. If that member is absent it is null, and the next line
                        // then throws ArgumentNullException.
                        string fileContents = JsonConvert.DeserializeObject<FileContent>(CardSerial.result.ToString()).fileContents;

                        // Text that is not valid base64 throws FormatException, and that exception
                        // reaches the caller.
                        byte[] arr = Convert.FromBase64String(fileContents);
                        MemoryStream ms = new MemoryStream(arr);

                        return ms;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Uses the same flow as ZalvotoNovin_Report_Hesab_To_CardTransfer against
        /// Report_LoanPayment under GalridexCustomerLoan. The MobileTransferReception goes as the
        /// JSON body, the raw bytes come back as a stream, and null marks failure.
        /// </summary>
        public Stream Report_LoanPayment
           (
           string UserName,
          string Md5Password,
          string DeviceHashID,
          MobileTransferReception mobileReception)
        {
            Customer retCustomer = new Customer();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                // Wbs_URL is concatenated into the format string itself. A brace in the base
                // address would therefore be read as a format item and make String.Format throw.
                var client = new RestClient(String.Format(Wbs_URL + "/GalridexCustomerLoan/Report_LoanPayment?UserName={0}&Md5Password={1}&DeviceHashID={2}", UserName, Md5Password, DeviceHashID));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");

                var json = JsonConvert.SerializeObject(mobileReception);

                request.AddParameter("application/json", json, ParameterType.RequestBody);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    MemoryStream ms = new MemoryStream(response.RawBytes);
                    return ms;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }



        /// <summary>
        /// Posts the MobileTransferReception to Report_Local_Transfer under GalridexCustomerAccount
        /// and returns the response bytes as a stream. It returns null when no token is obtained or
        /// the status is not 200.
        /// </summary>
        public Stream Report_Transfer
            (
            string UserName,
           string Md5Password,
           string DeviceHashID,
           MobileTransferReception mobileReception)
        {
            Customer retCustomer = new Customer();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/GalridexCustomerAccount/Report_Local_Transfer?UserName={0}&Md5Password={1}&DeviceHashID={2}", UserName, Md5Password, DeviceHashID));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");

                var json = JsonConvert.SerializeObject(mobileReception);

                request.AddParameter("application/json", json, ParameterType.RequestBody);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // The body is wrapped whatever its content type. Any 200 reply, including an
                    // error text, is returned to the caller as the report stream.
                    MemoryStream ms = new MemoryStream(response.RawBytes);
                    return ms;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Posts the MobileTransferReception to Report_Card_Transfer under GalridexCustomerCard and
        /// returns the raw bytes as a stream. The same null-on-failure rule applies as for the
        /// other report methods.
        /// </summary>
        public Stream Report_CardTransfer
            (
            string UserName,
           string Md5Password,
           string DeviceHashID,
           MobileTransferReception mobileReception)
        {
            Customer retCustomer = new Customer();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/GalridexCustomerCard/Report_Card_Transfer?UserName={0}&Md5Password={1}&DeviceHashID={2}", UserName, Md5Password, DeviceHashID));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");

                var json = JsonConvert.SerializeObject(mobileReception);

                request.AddParameter("application/json", json, ParameterType.RequestBody);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    MemoryStream ms = new MemoryStream(response.RawBytes);
                    return ms;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Posts the MobileTransferReception to Report_Shaba_Transfer under GalridexCustomerCard.
        /// The reply comes back unparsed as a stream, or null when the token or status check fails.
        /// </summary>
        public Stream Report_Shaba_Transfer
            (
           string UserName,
          string Md5Password,
          string DeviceHashID,
          MobileTransferReception mobileReception)
        {
            Customer retCustomer = new Customer();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/GalridexCustomerCard/Report_Shaba_Transfer?UserName={0}&Md5Password={1}&DeviceHashID={2}", UserName, Md5Password, DeviceHashID));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");

                var json = JsonConvert.SerializeObject(mobileReception);

                request.AddParameter("application/json", json, ParameterType.RequestBody);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    MemoryStream ms = new MemoryStream(response.RawBytes);
                    return ms;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Adds an entry to a customer's favorites with an account definition, description and type
        /// code, and returns the service's boolean. False is returned on every failure path as well
        /// as for a negative answer.
        /// </summary>
        public bool AddFavorit_BankAccount(
            string UserName,
            string Md5Password,
            string DeviceHashID,
            Int64 CustomerCode,
            string DefinitionAccount,
            string Description,
            string FavoritAccountTypeCode)
        {
            bool result = false;

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                // Only Description is escaped. DefinitionAccount and FavoritAccountTypeCode are
                // inserted as given.
                var client = new RestClient(String.Format(Wbs_URL + "/GalridexCustomerAccount/AddFavorit_BankAccount?UserName={0}&Md5Password={1}&DeviceHashID={2}&CustomerCode={3}&DefinitionAccount={4}&Description={5}&FavoritAccountTypeCode={6}",
                    UserName,
                    Md5Password,
                    DeviceHashID,
                    CustomerCode,
                    DefinitionAccount,
                    Uri.EscapeDataString(Description ?? string.Empty),
                    FavoritAccountTypeCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);

                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // This is a direct unboxing cast. It succeeds only if Json.NET read result
                        // as a JSON boolean; a number or the string "true" throws
                        // InvalidCastException, unlike the Convert-based methods.
                        result = (bool)CardSerial.result;
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }

        }

        /// <summary>
        /// Removes the favorite identified by UID_Favorit_BankAccount for CustomerCode and returns
        /// the service's boolean. False also covers the token, status and issuccess failures.
        /// </summary>
        public bool DeleteFavorit_BankAccount(
            string UserName,
            string Md5Password,
            string DeviceHashID,
            Int64 CustomerCode,
            string UID_Favorit_BankAccount)
        {
            bool result = false;

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(@"{0}/GalridexCustomerAccount/DeleteFavorit_BankAccount?UserName={1}&Md5Password={2}&DeviceHashID={3}&CustomerCode={4}&UID_Favorit_BankAccount={5}",
                    Wbs_URL,
                    UserName,
                    Md5Password,
                    DeviceHashID,
                    CustomerCode,
                    UID_Favorit_BankAccount));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);

                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // The same unboxing rule as in AddFavorit_BankAccount applies: result must
                        // be a JSON boolean or the cast throws.
                        result = (bool)CardSerial.result;
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }

        }


        /// <summary>
        /// Changes the definition and description of the favorite named by UID_Favorit_BankAccount.
        /// Unlike AddFavorit_BankAccount, it sends no CustomerCode and builds the address by plain
        /// concatenation.
        /// </summary>
        public bool UpdateFavorit_BankAccount(
            string UserName,
          string Md5Password,
          string DeviceHashID,
          string DefinitionAccount,
          string Description,
          string UID_Favorit_BankAccount)
        {
            bool result = false;

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                // Every value, Description included, is appended exactly as given. Spaces, & or
                // non-ASCII text in any of them therefore reach the query unescaped.
                var client = new RestClient(Wbs_URL + "/GalridexCustomerAccount/UpdateFavorit_BankAccount?UserName=" + UserName + "&Md5Password=" + Md5Password + "&DeviceHashID=" + DeviceHashID
                    + "&DefinitionAccount=" + DefinitionAccount + "&Description=" + Description + "&UID_Favorit_BankAccount=" + UID_Favorit_BankAccount);
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);

                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // This is again a direct unboxing cast, so result must be a JSON boolean.
                        result = (bool)CardSerial.result;
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }

        }


        /// <summary>
        /// Returns the Customer that owns account HesabID. An empty Customer comes back on failure,
        /// so callers have to look at its contents to tell a missing account from a failed call.
        /// </summary>
        public Customer GeCustomerByHesabID(
            string UserName,
            string Md5Password,
            string DeviceHashID,
            Int64 HesabID)
        {
            Customer result = new Customer();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/GalridexCustomerAccount/GeCustomerByHesabID?UserName={0}&Md5Password={1}&DeviceHashID={2}&HesabID={3}", UserName, Md5Password, DeviceHashID, HesabID));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);

                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<Customer>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }

        }

        /// <summary>
        /// Calls the GetCardOTP2 endpoint with CardNumber and price and returns result as text. An
        /// empty string marks every failure path, including issuccess false.
        /// </summary>
        public string GetCardOTP2(
           string UserName,
           string Md5Password,
           string DeviceHashID,
           string CardNumber,
           long price)
        {
            string result = string.Empty;

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(@"{0}/GalridexCustomerCard/GetCardOTP2?UserName={1}&Md5Password={2}&DeviceHashID={3}&CardNumber={4}&price={5}", Wbs_URL, UserName, Md5Password, DeviceHashID, CardNumber, price));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);

                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // ToString on the boxed value returns a JSON string unchanged, a number as
                        // its digits, and an object or array as indented JSON text.
                        result = CardSerial.result.ToString();
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }

        }



        /// <summary>
        /// Fetches the Hesab list for CustomerCode. The empty list created up front is also the
        /// failure value, so "no accounts" and a failed call look the same.
        /// </summary>
        public List<Hesab> CustumersAccounts(
          string UserName,
            string Md5Password,
            string DeviceHashID,
            Int64 CustomerCode)
        {
            List<Hesab> result = new List<Hesab>();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/GalridexCustomerAccount/CustumersAccounts?UserName={0}&Md5Password={1}&DeviceHashID={2}&CustomerCode={3}", UserName, Md5Password, DeviceHashID, CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);

                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // A JSON array in result is held as a JArray, and its ToString text is
                        // parsed again into List<Hesab>.
                        result = JsonConvert.DeserializeObject<List<Hesab>>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }

        }

        /// <summary>
        /// Returns the balance of account HesabID of type HesabType as a double. Failure also
        /// returns 0, so a zero balance and a failed call cannot be told apart.
        /// </summary>
        public double AccountBalance(
            string UserName,
            string Md5Password,
            string DeviceHashID,
            Int64 HesabID,
            int HesabType)
        {
            double result = 0;

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;
            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/GalridexCustomerAccount/AccountBalance?UserName={0}&Md5Password={1}&DeviceHashID={2}&HesabType={3}&HesabID={4}",
                    UserName,
                    Md5Password,
                    DeviceHashID,
                    HesabType,
                    HesabID));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);

                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // The text is parsed with the current thread culture, so the decimal mark
                        // sent by the service must match that culture. A JSON integer such as
                        // 500000 becomes "500000" and parses to 500000.
                        result = System.Convert.ToDouble(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }

        }

        /// <summary>
        /// Sends the same query as AccountBalance to the AccountBalance2 endpoint. Here result is
        /// parsed as a Hesab object rather than a number, and an empty Hesab marks failure.
        /// </summary>
        public Hesab AccountBalance2(
            string UserName,
            string Md5Password,
            string DeviceHashID,
           Int64 HesabID,
            int HesabType)
        {
            Hesab result = new Hesab();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;
            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/GalridexCustomerAccount/AccountBalance2?UserName={0}&Md5Password={1}&DeviceHashID={2}&HesabType={3}&HesabID={4}",
                    UserName,
                    Md5Password,
                    DeviceHashID,
                    HesabType,
                    HesabID));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);

                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<Hesab>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }

        }

        /// <summary>
        /// Fetches the Hesab_Gardesh entries for an account between FromDate and ToDate. An empty
        /// list comes back on every failure path.
        /// </summary>
        public List<Hesab_Gardesh> Account_Turnover_Up_To_Date(
            string UserName,
          string Md5Password,
          string DeviceHashID,
          int HesabType,
          Int64 HesabID,
          DateTime FromDate,
          DateTime ToDate)
        {
            List<Hesab_Gardesh> result = new List<Hesab_Gardesh>();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                // ToPersianDateString from DNTPersianUtils in NumberMode turns each DateTime into
                // a Persian calendar date in numeric form. The server therefore receives Persian
                // calendar dates, not .NET date text.
                var client = new RestClient(String.Format(Wbs_URL + "/GalridexCustomerAccount/Account_Turnover_Up_To_Date?UserName={0}&Md5Password={1}&DeviceHashID={2}&HesabType={3}&HesabID={4}&fromDate={5}&toDate={6}",
                 UserName,
                 Md5Password,
                 DeviceHashID,
                 HesabType,
                 HesabID,
                 FromDate.ToPersianDateString(DateTimeExtension.PersianDateType.NumberMode),
                 ToDate.ToPersianDateString(DateTimeExtension.PersianDateType.NumberMode)));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);

                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // The array in result is re-parsed into List<Hesab_Gardesh>. A JSON null
                        // result would give a null list instead of the empty one.
                        result = JsonConvert.DeserializeObject<List<Hesab_Gardesh>>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }

        }


        /// <summary>
        /// Sends Tcount with the account type and ID to Account_The_Last_n_Rounds and returns the
        /// parsed Hesab_Gardesh list. Tcount is passed unchecked, so zero or negative values are
        /// left to the server's rules.
        /// </summary>
        public List<Hesab_Gardesh> Account_The_Last_n_Rounds(
            string UserName,
          string Md5Password,
          string DeviceHashID,
          int HesabType,
          Int64 HesabID,
          int Tcount)
        {
            List<Hesab_Gardesh> result = new List<Hesab_Gardesh>();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/GalridexCustomerAccount/Account_The_Last_n_Rounds?UserName={0}&Md5Password={1}&DeviceHashID={2}&HesabType={3}&HesabID={4}&Tcount={5}",
                    UserName,
                    Md5Password,
                    DeviceHashID,
                    HesabType,
                    HesabID,
                    Tcount));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);

                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<List<Hesab_Gardesh>>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }

        }


        /// <summary>
        /// Sends the same parameters as Account_The_Last_n_Rounds to the
        /// Account_The_Last_n_RoundsPDF endpoint. The bytes come back unparsed as a stream, or null
        /// on failure.
        /// </summary>
        public Stream Account_The_Last_n_Rounds_PDF(
            string UserName,
          string Md5Password,
          string DeviceHashID,
          int HesabType,
          Int64 HesabID,
          int Tcount)
        {

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/GalridexCustomerAccount/Account_The_Last_n_RoundsPDF?UserName={0}&Md5Password={1}&DeviceHashID={2}&HesabType={3}&HesabID={4}&Tcount={5}",
                    UserName,
                    Md5Password,
                    DeviceHashID,
                    HesabType,
                    HesabID,
                    Tcount));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);

                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    MemoryStream ms = new MemoryStream(response.RawBytes);
                    return ms;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Sends the same account and Persian calendar date parameters as
        /// Account_Turnover_Up_To_Date to the PDF endpoint. It returns the raw response bytes as a
        /// stream, or null when no token is obtained or the status is not 200.
        /// </summary>
        public Stream Account_Turnover_Up_To_Date_PDF(
            string UserName,
          string Md5Password,
          string DeviceHashID,
          int HesabType,
          Int64 HesabID,
          DateTime FromDate,
          DateTime ToDate)
        {

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/GalridexCustomerAccount/Account_Turnover_Up_To_DatePDF?UserName={0}&Md5Password={1}&DeviceHashID={2}&HesabType={3}&HesabID={4}&fromDate={5}&toDate={6}",
                UserName,
                Md5Password,
                DeviceHashID,
                HesabType,
                HesabID,
                FromDate.ToPersianDateString(DateTimeExtension.PersianDateType.NumberMode),
                ToDate.ToPersianDateString(DateTimeExtension.PersianDateType.NumberMode)));

                client.Timeout = -1;
                var request = new RestRequest(Method.POST);

                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    MemoryStream ms = new MemoryStream(response.RawBytes);
                    return ms;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sends source account type and ID, amount, destination account, description, request
        /// code, token, destination name, charge and customer code to
        /// Account_Financial_Deposit_Document. It returns the long from result. Here 0, not -1,
        /// marks failure.
        /// </summary>
        public Int64 Account_Financial_Deposit_Document(
            string UserName,
            string Md5Password,
            string DeviceHashID,
            Int32 HesabType_Source,
            Int64 HesabID_Source,
            Int64 Price,
            Int64 HesabID_Destination,
            string Description,
            string RequestCode,
            string Token,
            string DestinationName,
            Int32 Charge,
            long CustomerCode)
        {
            long result = 0;


            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {
                var client = new RestClient(string.Format(@"{0}/GalridexCustomerAccount/Account_Financial_Deposit_Document?UserName={1}&Md5Password={2}&DeviceHashID={3}&HesabType_Source={4}&HesabID_Source={5}&Price={6}&HesabID_Destination={7}&Description={8}&RequestCode={9}&Token={10}&DestinationName={11}&Charge={12}&CustomerCode={13}",
                    Wbs_URL,
                    UserName,
                    Md5Password,
                    DeviceHashID,
                    HesabType_Source,
                    HesabID_Source,
                    Price,
                    HesabID_Destination,
                    Uri.EscapeDataString(Description ?? string.Empty),
                    RequestCode,
                    Token,
                    Uri.EscapeDataString(DestinationName ?? string.Empty),
                    Charge,
                    CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);

                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // Convert.ToInt64 works on the boxed value directly. A long passes
                        // through, numeric text such as "42" is parsed, and a double is rounded to
                        // the nearest integer; for example, 41.6 becomes 42.
                        result = System.Convert.ToInt64(CardSerial.result);
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }


        /// <summary>
        /// Does the same token request as ZalvotoNovinCard_GetTransferToken, but against
        /// GalridexCustomerAccount. It uses DestinationID in place of a card number and takes both
        /// codes as Guid, and it returns an empty TransferToken on failure.
        /// </summary>
        public TransferToken GetTransferToken(string UserName, string Md5Password, string DeviceHashID, string SourceID, Int16 SourceType, long Price, string DestinationID, bool FromIPG, Guid IPGCode, Guid TokenTypeCode, string Description = "")
        {
            TransferToken getTransferToken = new TransferToken();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                // Guid.ToString() gives the default 36-character hyphenated lowercase form.
                // Because Wbs_URL is concatenated into the format string, a brace in it would
                // break String.Format.
                var client = new RestClient(string.Format(Wbs_URL + @"/GalridexCustomerAccount/GetTransferToken?UserName={0}&Md5Password={1}&DeviceHashID={2}&SourceID={3}&SourceType={4}&Price={5}&DestinationID={6}&FromIPG={7}&IPGCode={8}&TokenTypeCode={9}&Description={10}", UserName, Md5Password, DeviceHashID, SourceID, SourceType, Price, DestinationID, FromIPG, IPGCode.ToString(), TokenTypeCode.ToString(), Uri.EscapeDataString(Description ?? string.Empty)));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        getTransferToken = JsonConvert.DeserializeObject<TransferToken>(CardSerial.result.ToString());
                        return getTransferToken;
                    }
                    else
                    {
                        return getTransferToken;
                    }
                }
                else
                {
                    return getTransferToken;
                }
            }
            else
            {
                return getTransferToken;
            }
        }

        /// <summary>
        /// Looks up one TblMobileTransferLog by MobileTransferTokenCode. An empty log object comes
        /// back when the token, status or issuccess check fails.
        /// </summary>
        public TblMobileTransferLog GetMobileTransferLog(string UserName, string Md5Password, string DeviceHashID, string MobileTransferTokenCode)
        {

            TblMobileTransferLog result = new TblMobileTransferLog();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(string.Format(Wbs_URL + @"/GalridexCustomerAccount/GetMobileTransferLog?UserName={0}&Md5Password={1}&DeviceHashID={2}&MobileTransferTokenCode={3}", UserName, Md5Password, DeviceHashID, MobileTransferTokenCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<TblMobileTransferLog>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Requests a token for CustomerCode from GetChangeProfileToken under
        /// GalridexCustomerProfile and parses the reply as a TransferToken. An empty TransferToken
        /// means failure.
        /// </summary>
        public TransferToken GetChangeProfileToken(string UserName, string Md5Password, string DeviceHashID, Int64 CustomerCode)
        {
            TransferToken changeProfileToken = new TransferToken();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(string.Format(Wbs_URL + @"/GalridexCustomerProfile/GetChangeProfileToken?UserName={0}&Md5Password={1}&DeviceHashID={2}&CustomerCode={3}", UserName, Md5Password, DeviceHashID, CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        changeProfileToken = JsonConvert.DeserializeObject<TransferToken>(CardSerial.result.ToString());
                        return changeProfileToken;
                    }
                    else
                    {
                        return changeProfileToken;
                    }
                }
                else
                {
                    return changeProfileToken;
                }
            }
            else
            {
                return changeProfileToken;
            }
        }

        /// <summary>
        /// Sends the current and new MD5 password hashes with CustomerCode, token and request code
        /// to UserChangePassword. It returns the service's boolean, and false on every failure
        /// path. Both hashes travel unescaped in the query string.
        /// </summary>
        public bool UserChangePassword(string UserName, string Md5Password, string DeviceHashID, Int64 CustomerCode, string NewMd5Password, string Token, string RequestCode)
        {
            bool result = false;

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(string.Format(Wbs_URL + @"/GalridexCustomerProfile/UserChangePassword?UserName={0}&Md5Password={1}&DeviceHashID={2}&CustomerCode={3}&NewMd5Password={4}&Token={5}&RequestCode={6}", UserName, Md5Password, DeviceHashID, CustomerCode, NewMd5Password, Token, RequestCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // Convert.ToBoolean on the boxed value works as in CheckMobileLRegistered:
                        // a bool passes, nonzero numbers give true, and only True/False text
                        // parses.
                        result = System.Convert.ToBoolean(CardSerial.result);
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Fetches the CustomerCard list for CustomerCode from GalridexCustomerCard. The empty list
        /// is also the failure value.
        /// </summary>
        public List<CustomerCard> CustomerCardList(string UserName, string Md5Password, string DeviceHashID, long CustomerCode)
        {

            List<CustomerCard> result = new List<CustomerCard>();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(string.Format(Wbs_URL + @"/GalridexCustomerCard/CustomerCardList?UserName={0}&Md5Password={1}&DeviceHashID={2}&CustomerCode={3}", UserName, Md5Password, DeviceHashID, CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<List<CustomerCard>>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Asks CustomerHaveLoan under GalridexCustomerLoan about CustomerCode and returns the
        /// boolean. False is returned on any failure as well.
        /// </summary>
        public bool CustomerHaveLoan(string UserName, string Md5Password, string DeviceHashID, long CustomerCode)
        {
            bool result = false;

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(string.Format(@"{0}/GalridexCustomerLoan/CustomerHaveLoan?UserName={1}&Md5Password={2}&DeviceHashID={3}&CustomerCode={4}", Wbs_URL, UserName, Md5Password, DeviceHashID, CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // The result is converted through its text, as in the
                        // CheckMaxHesabToCardTransferForToday method. A JSON boolean becomes
                        // "True" or "False" and parses, while a number throws FormatException.
                        result = System.Convert.ToBoolean(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Fetches an Offer_Price_For_Loan for LoanID from Offer_Price_For_LoanPayment. A default
        /// instance comes back on any failure.
        /// </summary>
        public Offer_Price_For_Loan Offer_Price_For_LoanPayment(string UserName, string Md5Password, string DeviceHashID, long LoanID)
        {
            Offer_Price_For_Loan result = new Offer_Price_For_Loan();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(string.Format(@"{0}/GalridexCustomerLoan/Offer_Price_For_LoanPayment?UserName={1}&Md5Password={2}&DeviceHashID={3}&LoanID={4}", Wbs_URL, UserName, Md5Password, DeviceHashID, LoanID));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<Offer_Price_For_Loan>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Calls the CustomerActiveLoanList endpoint, whose name differs from the method's, and
        /// returns the parsed Vam list for CustomerCode. An empty list comes back on failure.
        /// </summary>
        public List<Vam> CustomerLoanList(string UserName, string Md5Password, string DeviceHashID, long CustomerCode)
        {
            List<Vam> result = new List<Vam>();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(string.Format(Wbs_URL + @"/GalridexCustomerLoan/CustomerActiveLoanList?UserName={0}&Md5Password={1}&DeviceHashID={2}&CustomerCode={3}", UserName, Md5Password, DeviceHashID, CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<List<Vam>>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Fetches the VamGhest list for LoanID from LoanInstallments. The empty list is shared by
        /// "none found" and every failure path.
        /// </summary>
        public List<VamGhest> LoanInstallments(string UserName, string Md5Password, string DeviceHashID, long LoanID)
        {
            List<VamGhest> result = new List<VamGhest>();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(string.Format(Wbs_URL + @"/GalridexCustomerLoan/LoanInstallments?UserName={0}&Md5Password={1}&DeviceHashID={2}&LoanID={3}", UserName, Md5Password, DeviceHashID, LoanID));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<List<VamGhest>>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Sends both LoanID and CustomerCode to LoanDetails and returns the parsed Vam, or an
        /// empty Vam on failure.
        /// </summary>
        public Vam LoanDetails(string UserName, string Md5Password, string DeviceHashID, long LoanID, long CustomerCode)
        {

            Vam result = new Vam();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(string.Format(Wbs_URL + @"/GalridexCustomerLoan/LoanDetails?UserName={0}&Md5Password={1}&DeviceHashID={2}&LoanID={3}&CustomerCode={4}", UserName, Md5Password, DeviceHashID, LoanID, CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<Vam>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Sends the same kind of query as Account_Financial_Deposit_Document to
        /// Loan_Financial_Deposit_Document, with the loan ID under the query key LoadID instead of
        /// a destination account. It returns the long from result, with 0 on failure.
        /// </summary>
        public long Loan_Financial_Deposit_Document(
           string UserName,
           string Md5Password,
           string DeviceHashID,
           Int16 HesabType_Source,
           Int64 HesabID_Source,
           Int64 Price,
           Int64 LoadID,
           string Description,
           string RequestCode,
           string Token,
           string DestinationName,
           Int32 Charge,
           long CustomerCode)
        {
            long result = 0;


            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {
                var client = new RestClient(string.Format(@"{0}/GalridexCustomerLoan/Loan_Financial_Deposit_Document?UserName={1}&Md5Password={2}&DeviceHashID={3}&HesabType_Source={4}&HesabID_Source={5}&Price={6}&LoadID={7}&Description={8}&RequestCode={9}&Token={10}&DestinationName={11}&Charge={12}&CustomerCode={13}",
                    Wbs_URL,
                    UserName,
                    Md5Password,
                    DeviceHashID,
                    HesabType_Source,
                    HesabID_Source,
                    Price,
                    LoadID,
                    Uri.EscapeDataString(Description ?? string.Empty),
                    RequestCode,
                    Token,
                    Uri.EscapeDataString(DestinationName ?? string.Empty),
                    Charge,
                    CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);

                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // Convert.ToInt64 accepts a boxed long, numeric text or a double, which is
                        // rounded to the nearest whole number.
                        result = System.Convert.ToInt64(CardSerial.result);
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Calls the GeFavorit_BankAccount endpoint, spelled differently from the method, and
        /// returns the BankFavoritBankAccount list for CustomerCode. An empty list comes back on
        /// failure.
        /// </summary>
        public List<BankFavoritBankAccount> GetFavorit_BankAccount(string UserName, string Md5Password, string DeviceHashID, Int64 CustomerCode)
        {

            List<BankFavoritBankAccount> result = new List<BankFavoritBankAccount>();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(string.Format(Wbs_URL + @"/GalridexCustomerAccount/GeFavorit_BankAccount?UserName={0}&Md5Password={1}&DeviceHashID={2}&CustomerCode={3}", UserName, Md5Password, DeviceHashID, CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<List<BankFavoritBankAccount>>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Sends source and destination card numbers to Galridex_Sadad_GetCardInfo under
        /// GalridexShetab and returns the parsed SadadBankCardInfo. A default instance comes back
        /// on any failure.
        /// </summary>
        public SadadBankCardInfo Galridex_Sadad_GetCardInfo(string UserName, string Md5Password, string DeviceHashID, string cardSource, string cardDestination)
        {

            SadadBankCardInfo result = new SadadBankCardInfo();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + @"/GalridexShetab/Galridex_Sadad_GetCardInfo?UserName={0}&Md5Password={1}&DeviceHashID={2}&cardSource={3}&cardDestination={4}", UserName, Md5Password, DeviceHashID, cardSource, cardDestination));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<SadadBankCardInfo>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Sends a card-to-card request to Galridex_Sadad_CardTransfer and returns the envelope's
        /// result as text. The request carries source and destination cards, holder name, access
        /// token, verify ID, amount, request code, token, destination name, charge and customer
        /// code. An empty string marks every failure path.
        /// </summary>
        public string Galridex_Sadad_CardTransfer(
            string UserName, string Md5Password, string DeviceHashID,
              string cardSource, string cardDestination, string GalridexUID, string cardHolderName,
              string SadadAccessToken, string VerifyID, long Price, string RequestCode, string GalridexToken,
              string DestinationName, int Charge, long CustomerCode
            )
        {

            string result = string.Empty;

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                // The format has sixteen items, 0 through 15, and only cardHolderName and
                // DestinationName are escaped. When a parameter is added, the item numbers and the
                // argument order must stay aligned: too few arguments throw FormatException, and a
                // shifted one sends a value under the wrong key.
                var client = new RestClient(String.Format(@"{0}/GalridexShetab/Galridex_Sadad_CardTransfer?UserName={1}&Md5Password={2}&DeviceHashID={3}&cardSource={4}&cardDestination={5}&GalridexUID={6}&cardHolderName={7}&SadadAccessToken={8}&VerifyID={9}&Price={10}&RequestCode={11}&GalridexToken={12}&DestinationName={13}&Charge={14}&CustomerCode={15}",
                    Wbs_URL,
                    UserName,
                    Md5Password,
                    DeviceHashID,
                    cardSource,
                    cardDestination,
                    GalridexUID,
                    Uri.EscapeDataString(cardHolderName ?? string.Empty),
                    SadadAccessToken,
                    VerifyID,
                    Price,
                    RequestCode,
                    GalridexToken,
                    Uri.EscapeDataString(DestinationName ?? string.Empty),
                    Charge,
                    CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // The text form of result is returned, so a JSON object here arrives as
                        // indented JSON text rather than a parsed object.
                        result = CardSerial.result.ToString();
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }


        /// <summary>
        /// Sends price and CardNumber to Galridex_CardTo_Card_KarmozdCalculator and returns the
        /// long in result. -1 marks failure, so a result of 0 from the server is a real value.
        /// </summary>
        public long KarmozdCalculator(
          string UserName,
          string Md5Password,
          string DeviceHashID,
          long price,
          string CardNumber)
        {
            long Result = -1;


            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(@"{0}/GalridexShetab/Galridex_CardTo_Card_KarmozdCalculator?UserName={1}&Md5Password={2}&DeviceHashID={3}&price={4}&CardNumber={5}", Wbs_URL, UserName, Md5Password, DeviceHashID, price, CardNumber));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // This uses the same long.Parse path as
                        // ZalvotoNovinCard_CardTransferFromHesab, so result must be a JSON integer
                        // or integer text.
                        Result = long.Parse(CardSerial.result.ToString());
                        return Result;
                    }
                    else
                    {
                        return Result;
                    }
                }
                else
                {
                    return Result;
                }
            }
            else
            {
                return Result;
            }
        }

        /// <summary>
        /// Sends ShabaID, Price and payaTranferType to Galridex_Paya_KarmozdCalculator and returns
        /// the parsed CalcPayaTransferWage. When the caller gives no payaTranferType, the GUID
        /// string in the signature is sent.
        /// </summary>
        public CalcPayaTransferWage Galridex_Paya_KarmozdCalculator(
         string UserName,
         string Md5Password,
         string DeviceHashID,
         string ShabaID,
         long Price,
         string payaTranferType = "4519FBA3-CE43-4502-9424-17DED2629F78")
        {

            CalcPayaTransferWage calcPayaTransferWage = new CalcPayaTransferWage();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(@"{0}/GalridexShetab/Galridex_Paya_KarmozdCalculator?UserName={1}&Md5Password={2}&DeviceHashID={3}&ShabaID={4}&Price={5}&payaTranferType={6}", Wbs_URL, UserName, Md5Password, DeviceHashID, ShabaID, Price, payaTranferType));


                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        calcPayaTransferWage = JsonConvert.DeserializeObject<CalcPayaTransferWage>(CardSerial.result.ToString());
                        return calcPayaTransferWage;
                    }
                    else
                    {
                        return calcPayaTransferWage;
                    }
                }
                else
                {
                    return calcPayaTransferWage;
                }
            }
            else
            {
                return calcPayaTransferWage;
            }
        }

        /// <summary>
        /// Calls the GetCustomerShabaInfo endpoint with ShabaID, Price, account type and ID, and
        /// PayaContractingPartyBankCode. It returns the parsed Shabainfo, or an empty one on
        /// failure.
        /// </summary>
        public Shabainfo GetShabaInfo(
               string UserName,
            string Md5Password,
            string DeviceHashID,
            string ShabaID,
            long Price,
            int hesabType,
            long hesabId,
            int PayaContractingPartyBankCode)
        {
            Shabainfo result = new Shabainfo();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + @"/GalridexShetab/GetCustomerShabaInfo?UserName={0}&Md5Password={1}&DeviceHashID={2}&ShabaID={3}&Price={4}&hesabType={5}&hesabId={6}&PayaContractingPartyBankCode={7}", UserName, Md5Password, DeviceHashID, ShabaID, Price, hesabType, hesabId, PayaContractingPartyBankCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<Shabainfo>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }


        /// <summary>
        /// Looks up CardNumber at GetCardInfo, with CustomerCode sent as 0 when omitted. IsCorrect
        /// is preset to false, so every failure path returns an object flagged as not correct. On
        /// success the server's object replaces it, with whatever IsCorrect it carries.
        /// </summary>
        public CardInfo GetCardInfo(
            string UserName,
            string Md5Password,
            string DeviceHashID,
            string CardNumber,
            long CustomerCode = 0)
        {
            CardInfo result = new CardInfo();
            result.IsCorrect = false;

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + @"/GalridexShetab/GetCardInfo?UserName={0}&Md5Password={1}&DeviceHashID={2}&CardNumber={3}&CustomerCode={4}", UserName, Md5Password, DeviceHashID, CardNumber, CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<CardInfo>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }


        /// <summary>
        /// Submits an account-to-Shaba transfer. The ShabaTransferRequest goes as the JSON body,
        /// and the request code, token, payment account, wage values and the two GUID-string
        /// defaults go in the query. The preset result has RefID -1 and Result false, and it is
        /// returned only when no token is obtained or the status is not 200.
        /// </summary>
        public ShabaTransferResult Customer_Account_To_Shaba(
            string UserName,
            string Md5Password,
            string DeviceHashID,
            string RequestCode,
            string GalridexToken,
            ShabaTransferRequest _ShabaTransferRequest,
            string DestinationName,
            int Charge,
            long CustomerCode,
            string PaymentAccountId,
            int PaymentAccountBankCode,
            string PayaContractingPartyCode = "59160EC0-DA48-4AB8-A325-5C4C41147F42",
            string PayaTranferType = "4519FBA3-CE43-4502-9424-17DED2629F78",
            int TransferWage = 0,
            int PayCardInquiryWage = 0,
            int CardInquiryBankCode = 0
            )
        {

            ShabaTransferResult _ShabaTransferResult = new ShabaTransferResult();
            _ShabaTransferResult.RefID = -1;
            _ShabaTransferResult.Result = false;

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                // DestinationName is the only escaped value. The sixteen format items must stay in
                // step with the argument list, or values land under the wrong keys.
                var client = new RestClient(string.Format(@"{0}/GalridexShetab/Customer_Account_To_Shaba?UserName={1}&Md5Password={2}&DeviceHashID={3}&RequestCode={4}&GalridexToken={5}&DestinationName={6}&Charge={7}&CustomerCode={8}&PaymentAccountId={9}&PaymentAccountBankCode={10}&PayaContractingPartyCode={11}&PayaTranferType={12}&TransferWage={13}&PayCardInquiryWage={14}&CardInquiryBankCode={15}",
                    Wbs_URL,
                    UserName,
                    Md5Password,
                    DeviceHashID,
                    RequestCode,
                    GalridexToken,
                    Uri.EscapeDataString(DestinationName ?? string.Empty),
                    Charge,
                    CustomerCode,
                    PaymentAccountId,
                    PaymentAccountBankCode,
                    PayaContractingPartyCode,
                    PayaTranferType,
                    TransferWage,
                    PayCardInquiryWage,
                    CardInquiryBankCode));


                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Content-Type", "application/json");

                var json = JsonConvert.SerializeObject(_ShabaTransferRequest);

                request.AddParameter("application/json", json, ParameterType.RequestBody);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // On success the server's object replaces the preset one, so its RefID and
                        // Result are whatever the reply contains.
                        _ShabaTransferResult = JsonConvert.DeserializeObject<ShabaTransferResult>(CardSerial.result.ToString());
                        return _ShabaTransferResult;
                    }
                    else
                    {
                        // On issuccess false the result is parsed as well, so the server's failure
                        // payload reaches the caller. That payload must be a JSON object, because
                        // any other value makes DeserializeObject throw.
                        return JsonConvert.DeserializeObject<ShabaTransferResult>(CardSerial.result.ToString());
                    }
                }
                else
                {
                    return _ShabaTransferResult;
                }
            }
            else
            {
                return _ShabaTransferResult;
            }
        }

        /// <summary>
        /// Sends the request code, token, reason and card number to CardDeactive under
        /// GalridexCustomerCard and returns the service's boolean. False is returned when no token
        /// is obtained or the status is not 200.
        /// </summary>
        public bool CardDeactive(
          string UserName,
          string Md5Password,
          string DeviceHashID,
          string RequestCode,
          string Token,
          string CardNumber,
          int Reason)
        {
            bool Result = false;


            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                // Arguments are placed by index, not by declaration order. Reason fills item 6
                // (cardDeactiveReason) and CardNumber fills item 7 (cardNumber).
                var client = new RestClient(String.Format(@"{0}/GalridexCustomerCard/CardDeactive?UserName={1}&Md5Password={2}&DeviceHashID={3}&RequestCode={4}&Token={5}&cardDeactiveReason={6}&cardNumber={7}", Wbs_URL, UserName, Md5Password, DeviceHashID, RequestCode, Token, Reason, CardNumber));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        Result = (bool)CardSerial.result;
                        return Result;
                    }
                    else
                    {
                        // On issuccess false the server's boolean is returned instead of the
                        // preset false. It must again be a JSON boolean for the unboxing cast to
                        // succeed.
                        return (bool)CardSerial.result;
                    }
                }
                else
                {
                    return Result;
                }
            }
            else
            {
                return Result;
            }
        }


        /// <summary>
        /// Calls the CheckMaxTransferForToday endpoint with account ID and type, price and
        /// CustomerCode, and returns the reported boolean. False also covers every failure path.
        /// </summary>
        public bool CheckMaxTransferForHesabToday(
           string UserName,
           string Md5Password,
           string DeviceHashID,
           long HesabID,
           int HesabType,
           long price,
           long CustomerCode)
        {
            bool result = false;


            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/GalridexCustomerAccount/CheckMaxTransferForToday?UserName={0}&Md5Password={1}&DeviceHashID={2}&HesabID={3}&HesabType={4}&price={5}&CustomerCode={6}",
                    UserName,
                    Md5Password,
                    DeviceHashID,
                    HesabID,
                    HesabType,
                    price,
                    CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        // This is a direct unboxing cast, so a numeric or text result throws
                        // InvalidCastException.
                        result = (bool)CardSerial.result;
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Sends SourceCard, price and CustomerCode to CheckMaxCardToCardTransferForToday and
        /// returns the reported boolean. False is returned on any failure, and the result must be a
        /// JSON boolean to unbox.
        /// </summary>
        public bool CheckMaxCardToCardTransferForToday(
          string UserName,
          string Md5Password,
          string DeviceHashID,
          string SourceCard,
          long price,
          long CustomerCode)
        {
            bool result = false;


            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/GalridexCustomerCard/CheckMaxCardToCardTransferForToday?UserName={0}&Md5Password={1}&DeviceHashID={2}&SourceCard={3}&price={4}&CustomerCode={5}",
                    UserName,
                    Md5Password,
                    DeviceHashID,
                    SourceCard,
                    price,
                    CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = (bool)CardSerial.result;
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Calls CheckMaxShebaTransferForToday under GalridexShetab, rather than
        /// GalridexCustomerAccount, with the same parameters as CheckMaxTransferForHesabToday. It
        /// returns the unboxed boolean, or false on failure.
        /// </summary>
        public bool CheckMaxShebaTransferForToday(
          string UserName,
          string Md5Password,
          string DeviceHashID,
          long HesabID,
          int HesabType,
          long price,
          long CustomerCode)
        {
            bool result = false;


            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/GalridexShetab/CheckMaxShebaTransferForToday?UserName={0}&Md5Password={1}&DeviceHashID={2}&HesabID={3}&HesabType={4}&price={5}&CustomerCode={6}",
                    UserName,
                    Md5Password,
                    DeviceHashID,
                    HesabID,
                    HesabType,
                    price,
                    CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = (bool)CardSerial.result;
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Fetches the HesabStatus of account HesabID. An empty HesabStatus comes back when the
        /// token, status or issuccess check fails.
        /// </summary>
        public HesabStatus GetHesabStatus(
          string UserName,
          string Md5Password,
          string DeviceHashID,
          long HesabID)
        {
            HesabStatus result = new HesabStatus();


            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/GalridexCustomerAccount/GetHesabStatus?UserName={0}&Md5Password={1}&DeviceHashID={2}&HesabID={3}",
                   UserName,
                   Md5Password,
                   DeviceHashID,
                   HesabID));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<HesabStatus>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// The method has the same name as its return type. Wherever a type is expected inside it,
        /// such as the local declaration, the new expression and the generic argument, the name
        /// resolves to the type. A default instance marks failure.
        /// </summary>
        public Amount_To_Be_Bwithdrawn Amount_To_Be_Bwithdrawn(
          string UserName,
          string Md5Password,
          string DeviceHashID,
          long HesabID,
          Int32 HesabType)
        {
            Amount_To_Be_Bwithdrawn result = new Amount_To_Be_Bwithdrawn();


            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/GalridexCustomerAccount/Amount_To_Be_Bwithdrawn?UserName={0}&Md5Password={1}&DeviceHashID={2}&HesabID={3}&HesabType={4}",
                   UserName,
                   Md5Password,
                   DeviceHashID,
                   HesabID,
                   HesabType));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<Amount_To_Be_Bwithdrawn>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Posts a list of MobileTransferLogRequest as the JSON body, with CustomerCode in the
        /// query, and returns the TblMobileTransferLog list. An empty list comes back when no token
        /// is obtained or the status is not 200.
        /// </summary>
        public List<TblMobileTransferLog> Customer_MobileTransferLog(
           string UserName,
           string Md5Password,
           string DeviceHashID,
           long CustomerCode,
           List<MobileTransferLogRequest> _MobileTransferLogRequest)
        {
            List<TblMobileTransferLog> result = new List<TblMobileTransferLog>();


            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(string.Format(@"{0}/GalridexCustomerAccount/Customer_MobileTransferLog?UserName={1}&Md5Password={2}&DeviceHashID={3}&CustomerCode={4}",
                    Wbs_URL,
                    UserName,
                    Md5Password,
                    DeviceHashID,
                    CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Content-Type", "application/json");

                var json = JsonConvert.SerializeObject(_MobileTransferLogRequest);

                request.AddParameter("application/json", json, ParameterType.RequestBody);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<List<TblMobileTransferLog>>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        // On issuccess false, result is still parsed as a list. The server must
                        // therefore send an array there too, because any other value makes
                        // DeserializeObject throw instead of returning the empty list.
                        return JsonConvert.DeserializeObject<List<TblMobileTransferLog>>(CardSerial.result.ToString());
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Sends CustomerCode and the Active flag, formatted as True or False, to
        /// DeactiveMobileWelComeSMS. It returns the unboxed boolean, or false on failure.
        /// </summary>
        public bool DeactiveMobileWelComeSMS(
            string UserName,
            string Md5Password,
            string DeviceHashID,
            long CustomerCode,
            bool Active)
        {
            bool result = false;


            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(string.Format(@"{0}/Galridex/DeactiveMobileWelComeSMS?UserName={1}&Md5Password={2}&DeviceHashID={3}&CustomerCode={4}&Active={5}",
                        Wbs_URL,
                        UserName,
                        Md5Password,
                        DeviceHashID,
                        CustomerCode,
                        Active));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = (bool)CardSerial.result;
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Fetches the Ipg list for the user from GetIPG. The address is built by concatenation,
        /// and the Content-Type header is sent even though there is no body.
        /// </summary>
        public List<Ipg> GetIPG(
           string UserName,
            string Md5Password,
            string DeviceHashID)
        {
            List<Ipg> result = new List<Ipg>();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(Wbs_URL + "/Galridex/GetIPG?UserName=" + UserName + "&Md5Password=" + Md5Password + "&DeviceHashID=" + DeviceHashID);
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");

                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<List<Ipg>>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        // As in Customer_MobileTransferLog, the failure branch also parses result
                        // as a list. A non-array value there throws rather than returning the
                        // empty list.
                        return JsonConvert.DeserializeObject<List<Ipg>>(CardSerial.result.ToString());
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }


        /// <summary>
        /// Sends CardNumber to CardToIban under GalridexCustomerCard and returns the parsed
        /// cardToIban_Response. A default instance comes back on any failure.
        /// </summary>
        public cardToIban_Response CardToIban(
          string UserName,
          string Md5Password,
          string DeviceHashID,
          string CardNumber)
        {

            cardToIban_Response result = new cardToIban_Response();


            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(string.Format(Wbs_URL + @"/GalridexCustomerCard/CardToIban?UserName={0}&Md5Password={1}&DeviceHashID={2}&CardNumber={3}",
                    UserName,
                    Md5Password,
                    DeviceHashID,
                    CardNumber));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    CardSerial = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    if (CardSerial.issuccess)
                    {
                        result = JsonConvert.DeserializeObject<cardToIban_Response>(CardSerial.result.ToString());
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Sends account ID and type, BillID and PaymentId to BillValidate and returns the whole
        /// GalridexWBSReturn envelope, not a converted value. Callers therefore read issuccess,
        /// Rscode and message themselves.
        /// </summary>
        public GalridexWBSReturn BillValidate(
          string UserName,
          string Md5Password,
          string DeviceHashID,
          Int64 HesabID,
          int HesabType,
          string BillID,
          string PaymentId)

        {
            GalridexWBSReturn result = new GalridexWBSReturn();
            // The same fixed message string is placed in both result and message, so a caller
            // reading either gets text on the paths that never reach a server reply. Rscode -1
            // with issuccess false marks these local failures.
            string Str = "خطا در فراخوانی وب سرویس ";

            result.result = Str;
            result.issuccess = false;
            result.Rscode = -1;
            result.message = Str;


            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(string.Format(@"{0}/GalridexBillPayment/BillValidate?UserName={1}&Md5Password={2}&DeviceHashID={3}&HesabID={4}&HesabType={5}&BillID={6}&PaymentId={7}"
                   , Wbs_URL, UserName, Md5Password, DeviceHashID, HesabID, HesabType, BillID, PaymentId));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // On 200 the server's envelope replaces the preset one entirely, whatever its
                    // issuccess. An empty body would make this null.
                    result = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    return result;
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Sends a bill payment with account, bill and payment IDs, bill name, price, request code,
        /// token and customer code, and returns the raw envelope. The same preset failure envelope
        /// as BillValidate is used when no token is obtained or the status is not 200.
        /// </summary>
        public GalridexWBSReturn BillPayment(
          string UserName,
          string Md5Password,
          string DeviceHashID,
          Int64 HesabID,
          int HesabType,
          string BillID,
          string PaymentId,
          string BillName,
          string Price,
          string RequestCode,
          string Token,
          long CustomerCode)

        {
            GalridexWBSReturn result = new GalridexWBSReturn();
            string Str = "خطا در فراخوانی وب سرویس ";

            result.result = Str;
            result.issuccess = false;
            result.Rscode = -1;
            result.message = Str;


            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                // Price is a string and is inserted as given, while BillName is the only escaped
                // value. The thirteen format items, 0 through 12, must match the argument order.
                var client = new RestClient(string.Format(@"{0}/GalridexBillPayment/BillPayment?UserName={1}&Md5Password={2}&DeviceHashID={3}&HesabID={4}&HesabType={5}&BillID={6}&PaymentId={7}&BillName={8}&Price={9}&RequestCode={10}&Token={11}&CustomerCode={12}"
                  , Wbs_URL, UserName, Md5Password, DeviceHashID, HesabID, HesabType, BillID, PaymentId, Uri.EscapeDataString(BillName ?? string.Empty), Price, RequestCode, Token, CustomerCode));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    result = JsonConvert.DeserializeObject<GalridexWBSReturn>(response.Content);
                    return result;
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Posts the MobileTransferReception to Report_BillPayment under GalridexBillPayment and
        /// returns the response bytes as a stream. It returns null when no token is obtained or the
        /// status is not 200.
        /// </summary>
        public Stream Report_BillPayment
          (
          string UserName,
         string Md5Password,
         string DeviceHashID,
         MobileTransferReception mobileReception)
        {
            Customer retCustomer = new Customer();

            GalridexWBSReturn CardSerial = new GalridexWBSReturn();
            CardSerial.result = 0;

            AuthenticateResponse _AuthenticateResponse = GetToken(DeviceHashID);
            if (_AuthenticateResponse.Success == true)
            {

                var client = new RestClient(String.Format(Wbs_URL + "/GalridexBillPayment/Report_BillPayment?UserName={0}&Md5Password={1}&DeviceHashID={2}", UserName, Md5Password, DeviceHashID));
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");

                var json = JsonConvert.SerializeObject(mobileReception);

                request.AddParameter("application/json", json, ParameterType.RequestBody);


                request.AddHeader("Authorization", "Bearer " + _AuthenticateResponse.Token);

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // The stream wraps the reply bytes at position 0. The caller owns it and is
                    // responsible for disposing it.
                    MemoryStream ms = new MemoryStream(response.RawBytes);
                    return ms;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
    }
}
