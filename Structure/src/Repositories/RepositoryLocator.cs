/*
 * Creates each DataRepository type once, on its first Resolve, using the factory registered for
 * that type. The locator sets the instance's Locator to itself and returns the cached instance on
 * later calls.
 */
using System;
using System.Collections.Generic;
using Landeno.Data.OleDatabases;

namespace Structure.Repositories
{
    class RepositoryLocator
    {   
        private Dictionary<Type, Func<DataRepository>> _functions;
        private Dictionary<Type, DataRepository> _repositories;

        public RepositoryLocator()
        {
            Reset();
        }

        private void Reset()
        {
            _repositories = new Dictionary<Type, DataRepository>();
            _functions = new Dictionary<Type, Func<DataRepository>>();
        }

        public void Register<T>(Func<T> resolver) where T : DataRepository
        {
            // A second Register for the same type is ignored, so the first factory wins.
            if (!_functions.ContainsKey(typeof(T)))
            {
                _functions.Add(typeof(T), resolver);
            }
        }

        public T Resolve<T>() where T : DataRepository
        {
            var key = typeof(T);
            if (!_repositories.ContainsKey(key))
            {
                // Resolving an unregistered type throws KeyNotFoundException from the dictionary
                // indexer.
                var service = _functions[key].Invoke();
                service.Locator = this;
                _repositories[key] = service;
            }
            return (T)_repositories[key];
        }
    }
}
