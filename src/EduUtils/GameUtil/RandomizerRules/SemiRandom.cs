namespace EduUtils.GameUtil.RandomizerRules
{
    /// <summary>
    /// Never runs out: draws each value once per cycle and starts the next cycle by itself.
    /// </summary>
    public class SemiRandom : RandomRule
    {
        private readonly NoRepeatRandom bag = new NoRepeatRandom();

        public SemiRandom()
        {
        }

        public SemiRandom(int min, int max)
        {
            Init(min, max);
        }

        public override void Init(int min, int max)
        {
            bag.Init(min, max);
            base.Init(min, max);
        }

        public override bool hasNumbersLeft()
        {
            return min <= max;
        }

        public override void Reset()
        {
            bag.Reset();
        }

        public override int next()
        {
            return bag.next();
        }
    }
}
