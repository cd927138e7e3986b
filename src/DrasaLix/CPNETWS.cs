/*
 * Turns the remote SOAP operations into typed calls. Each method sends its arguments through
 * SoapHttpClientProtocol.Invoke under the operation's name, then casts the returned object array
 * back into out parameters or a return value. The endpoint comes from application settings when an
 * instance is built. Values pass from call to call by name. Autentizacni_kod from OvereniOM goes
 * into each of the four transaction calls. Cislo_transakce from OvereniTransakce goes into
 * RealizaceTransakce and OvereniStornoTransakce, and Cislo_transakce_storno from
 * OvereniStornoTransakce goes into RealizaceStornoTransakce.
 */
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

using ObvoNia.Properties;


namespace ObvoNia.DrasaLix
{
    /// <summary>
    /// Web reference client of the payment web service CPNETWS: SOAP 1.1, document/literal,
    /// wrapped. Out parameters come back in the order of the signature.
    /// </summary>
    [WebServiceBinding(Name = "CPNETWSSoap", Namespace = CPNETWS.Namespace)]
    public class CPNETWS : SoapHttpClientProtocol
    {
        /// <summary>
        /// Used as the XML namespace of the request and response elements and as the prefix of
        /// every SOAPAction, so changing it changes both.
        /// </summary>
        public const string Namespace = "http://tempuri.org/";

        public CPNETWS()
        {
            // The setting is read each time an instance is made; a caller that sets Url afterwards
            // overrides it for that instance only.
            Url = Settings.Default.ObvoNia_DrasaLix_CPNETWS;
        }

        /// <summary>
        /// The first argument is the SOAPAction value. Wrapped means the arguments travel as child
        /// elements of one element named after the operation, with the parameter names as element
        /// names, so renaming a parameter changes the element the service receives.
        /// </summary>
        [SoapDocumentMethod(Namespace + "OvereniOM", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void OvereniOM(string Cislo_CSOB, string WS_uzivatel_obsluha, out string Autentizacni_kod, out string Stav)
        {
            // Invoke blocks until the response arrives. An error response from the service
            // surfaces as SoapException and a transport failure as WebException; in both cases the
            // exception propagates and neither out value is assigned.
            object[] results = Invoke("OvereniOM", new object[] { Cislo_CSOB, WS_uzivatel_obsluha });
            Autentizacni_kod = (string)results[0];
            Stav = (string)results[1];
        }

        [SoapDocumentMethod(Namespace + "OvereniTransakce", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void OvereniTransakce(string Autentizacni_kod, decimal Castka_transakce, string Cislo_uctu, string Kod_banky, string VS, string KS, string SS, string Zprava_prijemci, string Telefon, string GSM, string Email, string Jmeno, string Prijmeni, string Ulice, string Cislo_popisne, string PSC, string Obec, string Zpusob_platby, out string Stav, out string Cislo_transakce, out string Doklad_CSOB, out decimal Transakce_poplatek, out decimal Transakce_zaokrouhleni)
        {
            // The array must list the arguments in the order of the signature, because Invoke
            // matches them to the method's parameters by position. The decimal is written in XML
            // Schema form, with a point as separator whatever the current culture.
            object[] results = Invoke("OvereniTransakce", new object[] { Autentizacni_kod, Castka_transakce, Cislo_uctu, Kod_banky, VS, KS, SS, Zprava_prijemci, Telefon, GSM, Email, Jmeno, Prijmeni, Ulice, Cislo_popisne, PSC, Obec, Zpusob_platby });
            Stav = (string)results[0];
            Cislo_transakce = (string)results[1];
            Doklad_CSOB = (string)results[2];
            // The serializer has already converted the decimals, so these casts only unbox them.
            // An index that does not match the out parameter's position would throw
            // InvalidCastException or put a value into the wrong output.
            Transakce_poplatek = (decimal)results[3];
            Transakce_zaokrouhleni = (decimal)results[4];
        }

        [SoapDocumentMethod(Namespace + "RealizaceTransakce", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void RealizaceTransakce(string Autentizacni_kod, string Cislo_transakce, out string Stav, out string Doklad_klient)
        {
            // Cislo_transakce here is the text that OvereniTransakce returned, passed back
            // unchanged.
            object[] results = Invoke("RealizaceTransakce", new object[] { Autentizacni_kod, Cislo_transakce });
            Stav = (string)results[0];
            Doklad_klient = (string)results[1];
        }

        [SoapDocumentMethod(Namespace + "OvereniStornoTransakce", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void OvereniStornoTransakce(string Autentizacni_kod, string Cislo_transakce, out string Stav, out string Doklad_CSOB, out string Cislo_transakce_storno, out decimal Transakce_poplatek, out decimal Transakce_zaokrouhleni, out decimal Transakce_castka)
        {
            // Six results fill six out parameters: the three strings first, then the three
            // decimals, in declaration order.
            object[] results = Invoke("OvereniStornoTransakce", new object[] { Autentizacni_kod, Cislo_transakce });
            Stav = (string)results[0];
            Doklad_CSOB = (string)results[1];
            Cislo_transakce_storno = (string)results[2];
            Transakce_poplatek = (decimal)results[3];
            Transakce_zaokrouhleni = (decimal)results[4];
            Transakce_castka = (decimal)results[5];
        }

        [SoapDocumentMethod(Namespace + "RealizaceStornoTransakce", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void RealizaceStornoTransakce(string Autentizacni_kod, string Cislo_transakce, string Cislo_transakce_storno, out string Stav, out string Doklad_klient)
        {
            // Takes both numbers: the transaction's own and the storno number returned by
            // OvereniStornoTransakce.
            object[] results = Invoke("RealizaceStornoTransakce", new object[] { Autentizacni_kod, Cislo_transakce, Cislo_transakce_storno });
            Stav = (string)results[0];
            Doklad_klient = (string)results[1];
        }

        [SoapDocumentMethod(Namespace + "GetTransakceLimit", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int GetTransakceLimit()
        {
            // With no out parameters, the array holds only the return value, at index zero.
            return (int)Invoke("GetTransakceLimit", new object[0])[0];
        }

        [SoapDocumentMethod(Namespace + "GetBankaKodList", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetBankaKodList()
        {
            // The list arrives as one string; the tests split it on semicolons themselves.
            return (string)Invoke("GetBankaKodList", new object[0])[0];
        }

        [SoapDocumentMethod(Namespace + "GetWSStavPopis", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetWSStavPopis(string kod)
        {
            // The only lookup here that takes an argument; kod is sent as the single wrapped
            // element.
            return (string)Invoke("GetWSStavPopis", new object[] { kod })[0];
        }
    }
}
