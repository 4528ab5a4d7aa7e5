/*
 * Hands out the material repository through a singleton created on first access. GetRepository
 * serves only Material. After BuildRepository it returns one shared adapter, so that adapter's
 * material cache is reused; otherwise each call creates a fresh adapter with an empty cache.
 * DistroyRepository drops the shared adapter again. Context and database requests yield null.
 */
using System.Collections.Generic;
using ASDataObjects.AstorBase;
using ASRepository;

namespace Autodesk.SteelConnectionsDB.Materials
{
    internal class MaterialRepositoryContext : IDatabaseContextManager
    {
        private static MaterialRepositoryContext instance;
        private MaterialRepositoryAdapter? _materialRepository;
        
        private MaterialRepositoryContext()
        {
        }
        public static MaterialRepositoryContext Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MaterialRepositoryContext();
                }

                return instance;
            }
        } 

        public IRepositoryContext? GetContext<T>(Dictionary<string, string> contextParams) where T : class
        {
            return null;
        }

        public IRepository<T> GetRepository<T>() where T : class
        {
            IRepository<T>? toRet = null;
            if (typeof(T) ==  typeof(Material))
            {
                if (_materialRepository != null)
                {
                    toRet = _materialRepository as IRepository<T>;
                }
                else
                {
                    // This adapter is not kept, so the next call builds another one and loads the
                    // materials again.
                    toRet = new MaterialRepositoryAdapter() as IRepository<T>;
                }
            }
            else
            {
                // Any other type fails the assertion and gets a null result.
                SCAssert.Assert(false, $@"who wants me and for what?");
            }
            return toRet;
        }

        public void BuildRepository()
        {
            _materialRepository = new MaterialRepositoryAdapter();
        }

        public void DistroyRepository()
        {
            _materialRepository = null;
        }

        public IDatabase GetDatabase()
        {
            SCAssert.Assert(false, $@"");
            return null;
        }
    }
}
