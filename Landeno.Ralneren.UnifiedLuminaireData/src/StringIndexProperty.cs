/*
 * Exposes one field of a language-keyed text container as an indexer over short language ids;
 * reads use the getter delegate or the default delegate, and writes go to the container that the
 * text container's indexer returns for that id.
 */
using System;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public class StringIndexProperty<TContainer, T> : IIndexProperty<short, T>
    {
        private readonly ITextContainer<TContainer> _textContainer;
        private readonly Func<TContainer, T> _getter;
        private readonly Action<TContainer, T> _setter;
        private readonly Func<T> _default;
        
        public StringIndexProperty(ITextContainer<TContainer> textContainer,
            Func<TContainer, T> getter,
            Action<TContainer, T> setter,
            Func<T> @default)
        {
            _textContainer = textContainer;
            _getter = getter;
            _setter = setter;
            _default = @default;
        }

        public T this[short key]
        {
            // The default is produced only when TryGetContainerOrFallback reports failure.
            get => _textContainer.TryGetContainerOrFallback(key, out var container) ? _getter(container) : _default();
            set => _setter(_textContainer[key], value);
        }
    }
}
