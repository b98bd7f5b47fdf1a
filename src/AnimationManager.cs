/*
 * Loads named sprite animations from JSON text assets under Resources and caches them per file
 * name. GetAnimationsForFile parses each top-level JSON entry into an Animation whose frames pair
 * a duration with a Futile atlas element looked up by name. GetFirstAnimation takes whichever
 * animation the dictionary enumerates first. GetSprite and GetShadowSprite build sprites from that
 * animation's first frame element name plus the file name.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class AnimationManager
{
    /// <summary>
    /// Created eagerly; the private constructor leaves Instance as the only way to reach it.
    /// </summary>
    private static readonly AnimationManager instance = new AnimationManager();

    public static AnimationManager Instance
    {
        get { return instance; }
    }

    private AnimationManager()
    {
    }

    /// <summary>
    /// Keyed by resource file name; entries are added once and never removed, so every caller
    /// shares the same parsed dictionaries.
    /// </summary>
    private Dictionary<string, Dictionary<string, Animation>> animationsCache = new Dictionary<string, Dictionary<string, Animation>>();


    public Dictionary<string, Animation> GetAnimationsForFile(string fileName)
    {
        // Only the first request for a file parses it; later calls return the cached dictionary
        // object itself.
        if (!animationsCache.ContainsKey(fileName))
        {
            var animations = new Dictionary<string, Animation>();

            var file = (TextAsset)Resources.Load(fileName, typeof(TextAsset));

            foreach (KeyValuePair<string , object> animationJson in MiniJsonExtensions.dictionaryFromJson(file.text))
            {
                AnimationFrame frame;
                // Frames get 1 as their duration unless the animation's JSON object has a
                // "duration" key.
                float defaultDuration = (float)1;
                string name = animationJson.Key;
                var animation = new Animation(name);

                var json = (Dictionary<string, object>)animationJson.Value;

                if (json.ContainsKey("duration"))
                    defaultDuration = float.Parse(json["duration"].ToString());

                var frames = (List<object>) json["frames"];
                // The type of the first frame picks the format for the whole list: plain strings
                // are element names that use the default duration, and anything else is read as
                // objects with "duration" and "element" keys. An empty "frames" list throws here.
                if (frames[0].GetType() == typeof(string))
                {
                    foreach (string strFrame in frames)
                    {
                        
                        frame= new AnimationFrame
                        {
                            Duration = defaultDuration,
                            Element = Futile.atlasManager.GetElementWithName(strFrame)
                        };
                        
                        
                        animation.Frames.Add(frame);
                    }
                }
                else
                {
                    
                    foreach (IDictionary<string, object> dicFrame in frames)
                    {
                        frame=new AnimationFrame
                        {
                            Duration = float.Parse(dicFrame["duration"].ToString()),
                            Element = Futile.atlasManager.GetElementWithName(dicFrame["element"].ToString())
                        };
                        animation.Frames.Add(frame);
                    }
                }

                animations.Add(name, animation);
            }

            // Cached only after every animation parsed; an exception above leaves nothing cached,
            // so the next call retries.
            animationsCache.Add(fileName, animations);
        }

        return animationsCache[fileName];
    }

    protected Animation GetFirstAnimation(string fileName)
    {
        Dictionary<string, Animation> animations = GetAnimationsForFile(fileName);

        // Takes the first key in enumeration order, which Dictionary does not tie to the order in
        // the JSON file. With no animations, Current is null and the lookup below throws.
        IEnumerator<string> enumerator = animations.Keys.GetEnumerator();
        enumerator.MoveNext();
        string key = enumerator.Current;

        return animations[key];
    }

    public FAnimatableShadowSprite GetShadowSprite(string fileName, float offsetX, float offsetY)
    {
        Animation firstAnimation = GetFirstAnimation(fileName);

        // The first frame of the first animation gives the sprite's initial element; the file name
        // is passed on as well.
        return new FAnimatableShadowSprite(firstAnimation.Frames[0].Element.name, fileName, offsetX, offsetY);
    }

    public FAnimatableSprite GetSprite(string fileName)
    {
        Animation firstAnimation = GetFirstAnimation(fileName);

        return new FAnimatableSprite(firstAnimation.Frames[0].Element.name, fileName);
    }
}
