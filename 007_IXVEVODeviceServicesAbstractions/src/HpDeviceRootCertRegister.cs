/*
 * Keeps one shared store of root certificate strings and a record of JWT strings that failed
 * validation, each paired with a detail message. Callers add certificates in batches and read them
 * back lazily, and the failed-JWT record lets a later check see that a token already failed and
 * recover why.
 */
using System;
using System.Collections.Generic;

namespace IXVEVO.DeviceServices.Abstractions
{
    public class HpDeviceRootCertRegister
    {
        /// <summary>
        /// Public static field set once when the type initialises; the private constructor makes
        /// this the only instance created here.
        /// </summary>
        public static HpDeviceRootCertRegister Singleton = new HpDeviceRootCertRegister();
        private readonly List<string> _certList;
        private readonly Dictionary<string, string> _failedValidateJwtList;

        public bool IsEmpty => _certList.Count == 0;

        private HpDeviceRootCertRegister()
        {
            _certList =  new List<string>();
            _failedValidateJwtList = new Dictionary<string, string>();
        }

        public void AddCerts(IEnumerable<string>  list)
        {
            // AddRange appends without removing duplicates and throws ArgumentNullException for a
            // null list.
            _certList.AddRange(list);
        }

        /// <summary>
        /// The iterator walks the live list lazily, so adding or clearing certificates while a
        /// caller is still enumerating makes the next MoveNext throw InvalidOperationException.
        /// </summary>
        public IEnumerable<string> GetCertificates()
        {
            foreach (var item in _certList)
            {
                yield return item;
            }
        }

        public void ClearCerts()
        {
             _certList.Clear();
        }


        public  void AddFailedValidateJwt(string jwt, string detail)
        {
            // Null or empty tokens are ignored, and the first detail stored for a token is kept;
            // later calls for the same token change nothing.
            if (!string.IsNullOrEmpty(jwt) && !_failedValidateJwtList.ContainsKey(jwt))
            {
                _failedValidateJwtList.Add(jwt, detail);
            }
        }

        public void ClearFailedValidateJwtList()
        {
            _failedValidateJwtList.Clear();
        }

        public  bool IsFailedValidateJwt(string jwt, Action<string> setData = null)
        {
            if (!string.IsNullOrEmpty(jwt) && _failedValidateJwtList.ContainsKey(jwt))
            {
                // The stored detail reaches the optional callback only on a hit: after
                // AddFailedValidateJwt("x", "bad"), IsFailedValidateJwt("x", d => ...) passes
                // "bad" and returns true.
                setData?.Invoke(_failedValidateJwtList[jwt]);
                return true;
            }
            return false;
        }
    }
}
