/*
 * Renders a Razor template string against a model and returns the resulting text.
 */
using RazorEngine;
using System;

namespace obmevex.database
{
    public class TemplateHelper
    {
        public const String EntityKey = "Obmevex.Platform.Entity";
        public static String GetTemplateValue<T>(String key, String template, T model)
        {
            // A null model throws here from GetType(), and the model's runtime type rather than T
            // is what gets passed.
            String result = Engine.Razor.RunCompile(template, key, model.GetType(), model);
            return result;
        }
    }
}
