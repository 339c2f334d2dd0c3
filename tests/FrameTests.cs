using LANVETEC.Common.Constant;
using LANVETEC.Service;
using LANVETEC.Service.Encryption;
using Xunit;

namespace LANVETEC.Tests
{
    public class FrameTests
    {
        [Fact]
        public void RequestFrameParsesBackWithItsCodeAndCrc()
        {
            ECPFrameService request = ECPFrameService.GenerateRequestMessage(HPCConfigCode.SERIAL_NUM, 1000, 3);
            ECPFrameService parsed = new ECPFrameService(request.Content);
            Assert.Equal(HPCConfigCode.SERIAL_NUM, parsed.ConfigCode);
            Assert.True(parsed.IsReadMessage());
            Assert.False(parsed.IsErrorMessage());
        }
    }
}
