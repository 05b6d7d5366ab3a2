using System.Security.Cryptography.X509Certificates;

namespace Dalnetix.Common.Service.Contract;

/// <summary>
/// Poskytuje sluzby pro sifrovane ukladani dat, bezpecne ulozeni certifikatu a podpis dat.
/// </summary>
public interface ISecureStorage
{
    /// <summary>
    /// Nacte certifikat z bezpecneho uloziste
    /// </summary>
    X509Certificate2 GetCertificate();

    /// <summary>
    /// Ulozi objekt data do bezpecneho uloziste
    /// </summary>
    /// <param name="data">Data bud string, nebo serializovatelny objekt</param>
    void SetData(object data);
}
