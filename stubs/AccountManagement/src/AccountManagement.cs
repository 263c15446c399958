// Stand-in for Active Directory (a sign-in service, not rebuilt): the members the web service
// calls, checking users in a plain file instead of a domain. The file is named by the appSetting
// "DirectorioUsuarios" (a path, relative to the application's folder or absolute); each line is
// "login;SHA-256 of the password in hex;display name", and lines starting with '#' are comments.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine = 0,
        Domain = 1,
        ApplicationDirectory = 2
    }

    public class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType contextType, string name)
        {
            ContextType = contextType;
            Name = name;
        }

        public ContextType ContextType { get; private set; }

        public string Name { get; private set; }

        /// <summary>
        /// The user may be given as "login" or "login@domain"; a domain must be this context's.
        /// </summary>
        public bool ValidateCredentials(string userName, string password)
        {
            var usuario = Buscar(userName);
            return usuario != null && password != null && string.Equals(usuario[1], Hash(password), StringComparison.OrdinalIgnoreCase);
        }

        internal string[] Buscar(string identidad)
        {
            var partes = (identidad ?? string.Empty).Split('@');
            if (partes.Length > 1 && !string.Equals(partes[1], Name, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            var fichero = ConfigurationManager.AppSettings["DirectorioUsuarios"];
            if (string.IsNullOrEmpty(fichero))
            {
                throw new InvalidOperationException("DirectorioUsuarios is not set");
            }
            return File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fichero))
                .Where(l => !l.StartsWith("#"))
                .Select(l => l.Split(new[] { ';' }, 3))
                .FirstOrDefault(u => u.Length == 3 && string.Equals(u[0], partes[0], StringComparison.OrdinalIgnoreCase));
        }

        private static string Hash(string texto)
        {
            using (var sha = SHA256.Create())
            {
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(texto)).Select(b => b.ToString("x2")));
            }
        }

        public void Dispose()
        {
        }
    }

    public class UserPrincipal : IDisposable
    {
        public string SamAccountName { get; private set; }

        public string DisplayName { get; private set; }

        /// <summary>
        /// Null when the file has no such user.
        /// </summary>
        public static UserPrincipal FindByIdentity(PrincipalContext context, string identityValue)
        {
            var usuario = context.Buscar(identityValue);
            return usuario == null ? null : new UserPrincipal { SamAccountName = usuario[0], DisplayName = usuario[2] };
        }

        public void Dispose()
        {
        }
    }
}
